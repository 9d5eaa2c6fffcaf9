/*
 * Chooses the policy that an HTTP request runs under.
 */
using Polly;

namespace EasyStorage.Common.Infrastructure.HttpClient
{
    public interface IPollyPolicyService
    {
        IAsyncPolicy GetHttpRequestPolicy(IHttpClientRequest request);
    }
}
