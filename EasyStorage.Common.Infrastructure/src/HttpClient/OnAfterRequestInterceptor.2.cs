/*
 * Runs a caller-supplied callback on each HTTP response once RestSharp finishes a request, then
 * hands off to the base interceptor's after-request handling.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using RestSharp.Interceptors;

namespace EasyStorage.Common.Infrastructure.HttpClient
{
    public class OnAfterRequestInterceptor : Interceptor
    {
        private Func<HttpResponseMessage, ValueTask> func;

        public OnAfterRequestInterceptor(Func<HttpResponseMessage, ValueTask> func)
        {
            this.func = func;
        }

        public override ValueTask AfterHttpRequest(HttpResponseMessage response, CancellationToken cancellationToken)
        {
            // The callback gets the response before the base handler is called, so it sees the
            // response first.
            func(response);
            return base.AfterHttpRequest(response, cancellationToken);
        }
    }
}
