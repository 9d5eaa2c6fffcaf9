/*
 * Exception types that carry the RestSharp response of a failed call, a generic variant that also
 * keeps the typed response, and a plain wrapper around a typed response.
 */
using RestSharp;

namespace EasyStorage.Common.Infrastructure.HttpClient
{
    public class EasyStorageHttpException : Exception
    {
        public RestResponse Response { get; }

        public EasyStorageHttpException(RestResponse response)
        {
            Response = response;
        }
    }

    public class EasyStorageHttpException<T> : EasyStorageHttpException
    {
        public RestResponse<T> ResponseGeneric { get; }

        /// <summary>
        /// Response and ResponseGeneric refer to the same response object.
        /// </summary>
        public EasyStorageHttpException(RestResponse<T> response) : base(response)
        {
            ResponseGeneric = response;
        }
    }

    public class HttpResultResponse<T>
    {
        public RestResponse<T> Response { get; }

        public HttpResultResponse(RestResponse<T> response)
        {
            Response = response;
        }
    }
}
