/*
 * Detail-free error: the move source storage is empty.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class MoveSourceStorageIsEmptyException : BusinessException
{
    public override string ErrorCode => "move_source_storage_is_empty";
}
