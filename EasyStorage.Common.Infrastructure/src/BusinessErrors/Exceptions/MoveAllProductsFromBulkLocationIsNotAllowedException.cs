/*
 * Detail-free error: moving all products from a bulk location is not allowed.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class MoveAllProductsFromBulkLocationIsNotAllowedException : BusinessException
{
    public override string ErrorCode => "move_all_products_from_bulk_location_is_not_allowed";
}
