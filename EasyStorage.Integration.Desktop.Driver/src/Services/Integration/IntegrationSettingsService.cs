/*
 * Fetches integration settings from the web API for the given integration ids and merges them with
 * local instance options into an IntegrationsConfigurationModel. The web app URL comes from the
 * local WebClientUrl option, while the admin URL comes from the response. Each WebSocket URL is
 * built from its base URL plus the API route the server returns. A failed API call becomes an
 * exception instead of a partial model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.Configuration;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.Http;
using EasyStorage.Web.Api.Integration.Modules.Integration;
using Microsoft.Extensions.Options;
using EasyStorage.Web.Api.Integration.Modules.Integration.Integration;
using static EasyStorage.Web.Api.Integration.Modules.Integration.Integration.GetIntegrationSettingsRequest;

namespace EasyStorage.Integration.Desktop.Driver.Services.Integration;

public class IntegrationSettingsService
{
    private readonly HttpApiClientFactory _httpApiClientFactory;
    private readonly IOptions<InstanceOptions> _instanceOptions;

    public IntegrationSettingsService(
        HttpApiClientFactory httpApiClientFactory,
        IOptions<InstanceOptions> instanceOptions)
    {
        _httpApiClientFactory = httpApiClientFactory;
        _instanceOptions = instanceOptions;
    }

    public async Task<IntegrationsConfigurationModel> GetIntegrationSettingsFromWeb(List<Guid> integrationIds)
    {
        var apiResult = await _httpApiClientFactory.GetWebClientApiNotAuthorizedClient().Execute(
           new GetIntegrationSettingsRequest(integrationIds)
        );

        // Any unsuccessful result throws a plain Exception carrying the server's error message, so
        // callers get no model at all.
        if (!apiResult.Success)
        {
            throw new Exception("Invalid configuration: " + apiResult.ErrorMessage);
        }

        var result = apiResult.ResponseData;

        return new IntegrationsConfigurationModel(
            result.Tenant,
            _instanceOptions.Value.WebClientUrl,
            result.WebAdminUrl,
            (_instanceOptions.Value.WebClientUrl + result.WebAppApiRoute).GetWebSocketUrl(),
            (result.WebAdminUrl + result.AdminAppApiRoute).GetWebSocketUrl(),
            result.AppUpdate,
            result.Integrations);
    }
}

/// <summary>
/// Read-only properties set once in the constructor; the integration list is kept as passed in.
/// </summary>
public class IntegrationsConfigurationModel
{
    public GetIntegrationSettingsResponse.TenantModel Tenant { get; }
    public string WebAppUrl { get; }
    public string AdminAppUrl { get; }
    public string WebAppWebSocketUrl { get; }
    public string AdminAppWebSocketUrl { get; }
    public GetIntegrationSettingsResponse.AppUpdateModel AppUpdateModel { get; }
    public List<GetIntegrationSettingsResponse.IntegrationSettingsModel> IntegrationSettingsModels { get; }

    public IntegrationsConfigurationModel(
        GetIntegrationSettingsResponse.TenantModel tenant,
        string webAppUrl,
        string adminAppUrl,
        string webAppWebSocketUrl,
        string adminAppWebSocketUrl,
        GetIntegrationSettingsResponse.AppUpdateModel appUpdateModel,
        List<GetIntegrationSettingsResponse.IntegrationSettingsModel> integrationSettingsModels)
    {
        Tenant = tenant;
        WebAppUrl = webAppUrl;
        AdminAppUrl = adminAppUrl;
        WebAppWebSocketUrl = webAppWebSocketUrl;
        AdminAppWebSocketUrl = adminAppWebSocketUrl;
        AppUpdateModel = appUpdateModel;
        IntegrationSettingsModels = integrationSettingsModels;
    }
}
