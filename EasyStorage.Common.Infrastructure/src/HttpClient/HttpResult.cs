/*
 * Results of HTTP calls: the status code, the raw content, client-side error details and the
 * server's error code and data. A typed variant also carries the deserialised response and builds
 * an error message for clients.
 */
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Common.Infrastructure.Extensions;
using System.Net;
using System.Text;

namespace EasyStorage.Common.Infrastructure.HttpClient
{
    public class HttpResult : ApiResultBaseModel
    {
        public HttpStatusCode StatusCode { get; set; }
        public bool ClientIsErrorHandled { get; set; }
        public ErrorType? ClientErrorType { get; set; }
        public Exception? ClientErrorException { get; set; }
        public string ResponseContent { get; set; } = default!;
        /// <summary>
        /// The mobile API's error code and its data, as the server sends them beside the errors.
        /// </summary>
        public BusinessLogicErrorCode? ErrorCode { get; set; }
        public Dictionary<string, string>? ErrorDataDictionary { get; set; }
    }

    public class HttpResult<T> : HttpResult, IClientFormattedErrorProvider
    {
        public T ResponseData { get; set; } = default!;

        public string FormatErrorForClient()
        {
            // The exception text is used if there is one, otherwise ErrorMessage, and then the
            // response data's own message is added if it provides one. Each part starts with a
            // space, and the result is empty when there is nothing to report.
            var sb = new StringBuilder();
            if (ClientErrorException != null)
            {
                sb.Append(" " + ClientErrorException.FormatExceptionForClient());
            }
            else if (!string.IsNullOrWhiteSpace(ErrorMessage))
            {
                sb.Append(" " + ErrorMessage);
            }
            if (ResponseData is IClientFormattedErrorProvider errorResponse)
            {
                sb.Append(" " + errorResponse.FormatErrorForClient());
            }
            return sb.ToString();
        }
    }

    public static class HttpResultExtensions
    {
        /// <summary>
        /// Anything other than Success being true counts as failed, including a null result.
        /// </summary>
        public static bool Failed<T>(this HttpResult<T>? result) =>
            result?.Success != true;

        /// <summary>
        /// This also fails when ResponseData is null. The short-circuit checks the result for null
        /// before ResponseData is read.
        /// </summary>
        public static bool FailedOrWithoutResponseData<T>(this HttpResult<T>? result)
            where T : class =>
            result?.Success != true ||
            result.ResponseData == null;
    }
}
