/*
 * Detail-free error: the target shelf location holds different SKUs than the source shelf
 * location.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class MoveOnShelfLocationThereIsDifferentSkusThanOnShelfLocationException : BusinessException
{
    public override string ErrorCode => "move_on_shelf_location_there_is_different_skus_than_on_shelf_location";
}
