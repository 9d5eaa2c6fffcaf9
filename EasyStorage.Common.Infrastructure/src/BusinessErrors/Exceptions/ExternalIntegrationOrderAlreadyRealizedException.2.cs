/*
 * Represents the already-realized external-integration order business error as a sealed type with
 * a constant code and an argument-free resource from IntegrationLogDescriptionFormattableResource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationOrderAlreadyRealizedException : BusinessException
{
    public override string ErrorCode => "external_integration_order_already_realized";

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetExternalIntegrationOrderAlreadyRealized();
    }
}
