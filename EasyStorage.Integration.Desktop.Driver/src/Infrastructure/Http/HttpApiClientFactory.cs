/*
 * Builds HTTP clients aimed at the integration API of the configured web server, reading the base
 * address from the instance options on each call.
 */
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.Configuration;
using Microsoft.Extensions.Options;

namespace EasyStorage.Integration.Desktop.Driver.Infrastructure.Http;

public class HttpApiClientFactory
{
    private readonly IOptions<InstanceOptions> _instanceOptions;
    private readonly HttpClientServiceFactory _httpClientServiceFactory;

    public HttpApiClientFactory(IOptions<InstanceOptions> instanceOptions, HttpClientServiceFactory httpClientServiceFactory)
    {
        _instanceOptions = instanceOptions;
        _httpClientServiceFactory = httpClientServiceFactory;
    }

    public IHttpClientService GetWebClientApiNotAuthorizedClient()
    {
        // The base address is formed by plain string concatenation, so a WebClientUrl of "X"
        // becomes "X/api/integration/v1/" with nothing else changed.
        return _httpClientServiceFactory.GetClient(_instanceOptions.Value.WebClientUrl + "/api/integration/v1/");
    }
}
