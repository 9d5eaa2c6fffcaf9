/*
 * Represents the missing external-integration warehouse business error as a sealed type with a
 * constant code and an argument-free resource from IntegrationLogDescriptionFormattableResource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationWarehouseNotFoundException : BusinessException
{
    public override string ErrorCode => "external_integration_warehouse_not_found";

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetExternalIntegrationWarehouseNotFound();
    }
}
