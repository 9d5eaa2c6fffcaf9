/*
 * A request that an IHttpClientService sends; every setter returns the same request so calls chain.
 */
using System.Net.Http;

namespace EasyStorage.Common.Infrastructure.HttpClient
{
    public interface IHttpClientRequest
    {
        IHttpClientRequest SetAuthorizeRequest(bool authorizeRequest);
        /// <summary>
        /// EnableRetry takes no argument, and no method here turns retry off again.
        /// </summary>
        IHttpClientRequest EnableRetry();
        bool IsRetryEnabled();
        IHttpClientRequest SetResource(string name);
        /// <summary>
        /// The five SetMethod calls choose the verb, which GetMethod reports as an HttpMethod.
        /// </summary>
        IHttpClientRequest SetMethodPost();
        IHttpClientRequest SetMethodPatch();
        IHttpClientRequest SetMethodPut();
        IHttpClientRequest SetMethodGet();
        IHttpClientRequest SetMethodDelete();
        HttpMethod GetMethod();
        string GetResource();
        /// <summary>
        /// No setter for the request id is declared, so its value comes from the implementation.
        /// </summary>
        string GetRequestId();
        bool GetAuthorizeRequest();
        IHttpClientRequest AddParameter(string name, string value);
        IHttpClientRequest AddQueryParameter(string name, string value);
        IHttpClientRequest AddUrlSegment(string name, string value);
        IHttpClientRequest AddJsonBody(object obj);
        List<HttpClientRequestParameter> GetRequestParameters();
        /// <summary>
        /// The timeout is in milliseconds, so 30000 gives thirty seconds.
        /// </summary>
        IHttpClientRequest SetResponseTimeout(int miliseconds);
        IHttpClientRequest AddHeader(string name, string value);
    }
}
