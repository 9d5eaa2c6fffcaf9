/*
 * Fluent builder around a RestSharp RestRequest that an HTTP client later sends. Each setter
 * changes the wrapped request or a local flag and returns the same instance, so calls chain.
 * Getters expose the method, resource, parameters, retry flag and authorization flag to the
 * caller. Every instance gets a random request id at construction that never changes, and
 * instances come from Create because the constructor is internal.
 */
using System.Net.Http;
using EasyStorage.Common.Infrastructure.Random;
using RestSharp;

namespace EasyStorage.Common.Infrastructure.HttpClient
{
    public class HttpClientRequest : IHttpClientRequest
    {
        private readonly string _requestId;
        private readonly List<(Method Method, HttpMethod HttpMethod)> _methodMappings = new()
        {
            (Method.Get, HttpMethod.Get),
            (Method.Post, HttpMethod.Post),
            (Method.Put, HttpMethod.Put),
            (Method.Delete, HttpMethod.Delete),
            (Method.Patch, HttpMethod.Patch),
        };
        /// <summary>
        /// Authorization stays on unless SetAuthorizeRequest(false) is called. Retry starts off,
        /// and EnableRetry can only turn it on.
        /// </summary>
        private bool _authorizeRequest = true;
        private bool _retryEnabled;

        internal HttpClientRequest()
        {
            RestRequest = new RestRequest();
            // The id is drawn once per request object from RandomNumberGeneratorService with the
            // bounds 0 and 1000000.
            _requestId = new RandomNumberGeneratorService().GetRandomNumber(0, 1000000).ToString();
        }

        public static IHttpClientRequest Create()
        {
            return new HttpClientRequest();
        }

        /// <summary>
        /// All setters write to this request, and callers holding it can also change it directly.
        /// </summary>
        public RestRequest RestRequest { get; }

        public IHttpClientRequest SetAuthorizeRequest(bool authorizeRequest)
        {
            _authorizeRequest = authorizeRequest;
            return this;
        }

        public IHttpClientRequest EnableRetry()
        {
            _retryEnabled = true;
            return this;
        }

        public bool IsRetryEnabled()
        {
            return _retryEnabled;
        }

        public IHttpClientRequest SetResource(string name)
        {
            RestRequest.Resource = name;
            return this;
        }

        public IHttpClientRequest SetMethodPost()
        {
            RestRequest.Method = Method.Post;
            return this;
        }

        public IHttpClientRequest SetMethodPatch()
        {
            RestRequest.Method = Method.Patch;
            return this;
        }

        public IHttpClientRequest SetMethodPut()
        {
            RestRequest.Method = Method.Put;
            return this;
        }

        public IHttpClientRequest SetMethodGet()
        {
            RestRequest.Method = Method.Get;
            return this;
        }

        public IHttpClientRequest SetMethodDelete()
        {
            RestRequest.Method = Method.Delete;
            return this;
        }

        public HttpMethod GetMethod()
        {
            // Searches _methodMappings for the request's current RestSharp method and returns the
            // HttpMethod paired with it.
            return _methodMappings.FirstOrDefault(x => x.Method == RestRequest.Method).HttpMethod;
        }

        public string GetResource()
        {
            return RestRequest.Resource;
        }

        public string GetRequestId()
        {
            return _requestId;
        }

        public bool GetAuthorizeRequest()
        {
            return _authorizeRequest;
        }

        public IHttpClientRequest AddParameter(string name, string value)
        {
            // A name or value that is null, empty or whitespace is dropped silently, so
            // AddParameter("page", "") leaves the request unchanged. AddUrlSegment and AddHeader
            // add without this check.
            if (!string.IsNullOrWhiteSpace(name) && !string.IsNullOrWhiteSpace(value))
            {
                RestRequest.AddParameter(name, value);
            }
            return this;
        }

        public IHttpClientRequest AddQueryParameter(string name, string value)
        {
            if (!string.IsNullOrWhiteSpace(name) && !string.IsNullOrWhiteSpace(value))
            {
                RestRequest.AddQueryParameter(name, value);
            }
            return this;
        }

        public IHttpClientRequest AddUrlSegment(string name, string value)
        {
            RestRequest.AddUrlSegment(name, value);
            return this;
        }

        public IHttpClientRequest AddJsonBody(object obj)
        {
            RestRequest.AddJsonBody(obj);
            return this;
        }

        public List<HttpClientRequestParameter> GetRequestParameters()
        {
            List<HttpClientRequestParameter> requestParameters = [];


            // Parameters named Authorization, such as a header added through AddHeader, are left
            // out of the returned list.
            var restRequestParameters = RestRequest.Parameters.Where(x => x.Name != "Authorization");

            foreach (var parameter in restRequestParameters)
            {
                var parameterName = parameter.Name;

                // A body added through AddJsonBody is reported under the name Body, with the body
                // object as its value.
                if (parameter.Type == ParameterType.RequestBody)
                    parameterName = "Body";

                requestParameters.Add(new HttpClientRequestParameter
                {
                    Name = parameterName,
                    Value = parameter.Value
                });
            }

            return requestParameters;
        }

        public IHttpClientRequest SetResponseTimeout(int miliseconds)
        {
            // Example: 5000 becomes a five-second timeout on the wrapped request.
            RestRequest.Timeout = TimeSpan.FromMilliseconds(miliseconds);
            return this;
        }

        public IHttpClientRequest AddHeader(string name, string value)
        {
            RestRequest.AddHeader(name, value);
            return this;
        }
    }
}
