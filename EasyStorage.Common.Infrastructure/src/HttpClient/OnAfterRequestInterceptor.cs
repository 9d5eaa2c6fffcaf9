/*
 * Hands every received response to the supplied callback, then defers to RestSharp's base
 * interceptor so normal response handling continues.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using RestSharp.Interceptors;

namespace EasyStorage.Common.Infrastructure.HttpClient;

public class OnAfterRequestInterceptor(Func<HttpResponseMessage, ValueTask> func) : Interceptor
{
    public override async ValueTask AfterHttpRequest(HttpResponseMessage response, CancellationToken cancellationToken)
    {
        await func(response);
        // The callback runs first, so it sees the response before later processing.
        await base.AfterHttpRequest(response, cancellationToken);
    }
}
