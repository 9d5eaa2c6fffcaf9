/*
 * Detail-free error: the move destination storage is neither a shelf nor a container.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class MoveDestinationStorageIsNotShelfOrContainerException : BusinessException
{
    public override string ErrorCode => "move_destination_storage_is_not_shelf_or_container";
}
