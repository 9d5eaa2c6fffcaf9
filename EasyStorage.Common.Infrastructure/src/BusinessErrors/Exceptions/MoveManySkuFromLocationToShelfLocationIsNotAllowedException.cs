/*
 * Detail-free error: moving many SKUs from a location to a shelf location is not allowed.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class MoveManySkuFromLocationToShelfLocationIsNotAllowedException : BusinessException
{
    public override string ErrorCode => "move_many_sku_from_location_to_shelf_location_is_not_allowed";
}
