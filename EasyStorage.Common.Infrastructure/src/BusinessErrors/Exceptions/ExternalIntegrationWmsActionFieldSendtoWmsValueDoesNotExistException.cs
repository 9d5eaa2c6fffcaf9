/*
 * Detail-free error: the WMS action field lacks its sendto-WMS value.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationWmsActionFieldSendtoWmsValueDoesNotExistException : BusinessException
{
    public override string ErrorCode => "external_integration_wms_action_field_sendto_wms_value_does_not_exist";
}
