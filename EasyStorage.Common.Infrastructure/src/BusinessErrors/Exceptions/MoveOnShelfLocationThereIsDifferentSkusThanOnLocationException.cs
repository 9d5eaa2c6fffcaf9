/*
 * Detail-free error: the target shelf location holds different SKUs than the source location.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class MoveOnShelfLocationThereIsDifferentSkusThanOnLocationException : BusinessException
{
    public override string ErrorCode => "move_on_shelf_location_there_is_different_skus_than_on_location";
}
