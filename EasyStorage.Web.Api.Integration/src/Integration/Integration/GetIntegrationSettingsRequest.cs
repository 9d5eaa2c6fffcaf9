/*
 * Defines a request that carries a list of integration IDs and, through its base class, is typed
 * to return GetIntegrationSettingsResponse with NoRequestException as its error type. The response
 * groups route and URL strings, optional tenant and update-check data, and settings for each
 * integration.
 */
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Infrastructure.RequestErrors.Exceptions;

namespace EasyStorage.Web.Api.Integration.Modules.Integration.Integration;

public class GetIntegrationSettingsRequest(List<Guid> integrationIds) : EasyStorageApiRequest<GetIntegrationSettingsRequest.GetIntegrationSettingsResponse, NoRequestException>
{
    /// <summary>
    /// Holds the same list instance given to the constructor, so later changes to that list appear
    /// here; the property itself cannot be reassigned.
    /// </summary>
    public List<Guid> IntegrationIds { get; } = integrationIds;

    public class GetIntegrationSettingsResponse
    {
        public string? WebAppApiRoute { get; set; }

        public string? WebAdminUrl { get; set; }

        public string? AdminAppApiRoute { get; set; }

        public TenantModel? Tenant { get; set; }

        public AppUpdateModel? AppUpdate { get; set; }

        /// <summary>
        /// Starts as an empty list, so callers can iterate it without a null check unless a setter
        /// assigns null.
        /// </summary>
        public List<IntegrationSettingsModel> Integrations { get; set; } = [];

        public class IntegrationSettingsModel
        {
            public Guid Id { get; set; }
            public string? Name { get; set; }
            public string? Reference { get; set; }
            public string? Type { get; set; }
        }

        public class TenantModel
        {
            public string? Name { get; set; }
            public Guid Id { get; set; }
        }

        public class AppUpdateModel
        {
            public int CheckUpdateEveryNumberOfSeconds { get; set; }
        }
    }
}
