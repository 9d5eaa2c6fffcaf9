/*
 * Detail-free error: the inventory to move does not exist.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class MoveInventoryInventoryDoestExistException : BusinessException
{
    public override string ErrorCode => "move_inventory_inventory_doest_exist";
}
