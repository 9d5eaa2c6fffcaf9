/*
 * Represents the missing Wms parcel tracking numbers field for an external integration, as a
 * sealed type with a constant code and an argument-free resource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationWmsParcelTrackingNumbersFieldDoesNotExistException : BusinessException
{
    public override string ErrorCode => "external_integration_wms_parcel_tracking_numbers_field_does_not_exist";

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetExternalIntegrationWmsParcelTrackingNumbersFieldDoesNotExist();
    }
}
