/*
 * Detail-free error: moving a product into a dispatch zone is not allowed.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class MoveProductToDispatchZoneIsNotAllowedException : BusinessException
{
    public override string ErrorCode => "move_product_to_dispatch_zone_is_not_allowed";
}
