/*
 * Detail-free error: not enough product on a location for an inventory change request.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ChangeProductInventoryRequestNotEnoughProductOnLocationException : BusinessException
{
    public override string ErrorCode => "change_product_inventory_request_not_enough_product_on_location";
}
