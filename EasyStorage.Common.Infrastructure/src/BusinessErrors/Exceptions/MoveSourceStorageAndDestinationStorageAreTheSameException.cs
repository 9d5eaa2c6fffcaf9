/*
 * Detail-free error: a move's source and destination storage are the same.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class MoveSourceStorageAndDestinationStorageAreTheSameException : BusinessException
{
    public override string ErrorCode => "move_source_storage_and_destination_storage_are_the_same";
}
