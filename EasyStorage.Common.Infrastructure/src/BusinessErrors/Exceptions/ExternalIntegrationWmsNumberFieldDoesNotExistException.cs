/*
 * Detail-free error: the external integration lacks the WMS number field.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationWmsNumberFieldDoesNotExistException : BusinessException
{
    public override string ErrorCode => "external_integration_wms_number_field_does_not_exist";
}
