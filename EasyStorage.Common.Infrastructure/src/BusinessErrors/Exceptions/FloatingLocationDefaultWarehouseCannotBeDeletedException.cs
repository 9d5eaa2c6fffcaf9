/*
 * Detail-free error: the floating location default warehouse cannot be deleted.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class FloatingLocationDefaultWarehouseCannotBeDeletedException : BusinessException
{
    public override string ErrorCode => "floating_location_default_warehouse_cannot_be_deleted";
}
