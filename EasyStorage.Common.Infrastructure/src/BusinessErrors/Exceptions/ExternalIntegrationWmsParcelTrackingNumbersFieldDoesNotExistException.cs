/*
 * Detail-free error: the external integration lacks the WMS parcel tracking numbers field.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationWmsParcelTrackingNumbersFieldDoesNotExistException : BusinessException
{
    public override string ErrorCode => "external_integration_wms_parcel_tracking_numbers_field_does_not_exist";
}
