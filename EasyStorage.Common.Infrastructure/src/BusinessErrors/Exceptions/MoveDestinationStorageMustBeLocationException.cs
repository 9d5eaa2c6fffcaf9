/*
 * Detail-free error: the move destination storage must be a location.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class MoveDestinationStorageMustBeLocationException : BusinessException
{
    public override string ErrorCode => "move_destination_storage_must_be_location";
}
