/*
 * Detail-free error: a floating location default warehouse is required.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class FloatingLocationDefaultWarehouseRequiredException : BusinessException
{
    public override string ErrorCode => "floating_location_default_warehouse_required";
}
