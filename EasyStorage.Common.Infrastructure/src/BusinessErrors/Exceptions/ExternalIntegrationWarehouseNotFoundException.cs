/*
 * Detail-free error: the external integration warehouse was not found.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationWarehouseNotFoundException : BusinessException
{
    public override string ErrorCode => "external_integration_warehouse_not_found";
}
