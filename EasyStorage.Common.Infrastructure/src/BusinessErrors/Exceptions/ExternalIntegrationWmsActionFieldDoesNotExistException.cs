/*
 * Detail-free error: the external integration lacks the WMS action field.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationWmsActionFieldDoesNotExistException : BusinessException
{
    public override string ErrorCode => "external_integration_wms_action_field_does_not_exist";
}
