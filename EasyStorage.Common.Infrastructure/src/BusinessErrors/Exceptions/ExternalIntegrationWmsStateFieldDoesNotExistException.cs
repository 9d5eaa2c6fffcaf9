/*
 * Detail-free error: the external integration lacks the WMS state field.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationWmsStateFieldDoesNotExistException : BusinessException
{
    public override string ErrorCode => "external_integration_wms_state_field_does_not_exist";
}
