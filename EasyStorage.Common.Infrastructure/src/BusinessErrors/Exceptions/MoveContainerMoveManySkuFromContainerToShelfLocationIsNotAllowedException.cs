/*
 * Detail-free error: a container move cannot carry many SKUs from a container onto a shelf
 * location.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class MoveContainerMoveManySkuFromContainerToShelfLocationIsNotAllowedException : BusinessException
{
    public override string ErrorCode => "move_container_move_many_sku_from_container_to_shelf_location_is_not_allowed";
}
