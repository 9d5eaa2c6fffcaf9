/*
 * Detail-free error: the owner of a floating location has no main warehouse.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class FloatingLocationOwnerHasNoMainWarehouseException : BusinessException
{
    public override string ErrorCode => "floating_location_owner_has_no_main_warehouse";
}
