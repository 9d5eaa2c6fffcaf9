/*
 * Detail-free error: the WMS action field lacks its in-WMS value.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationWmsActionFieldInWmsValueDoesNotExistException : BusinessException
{
    public override string ErrorCode => "external_integration_wms_action_field_in_wms_value_does_not_exist";
}
