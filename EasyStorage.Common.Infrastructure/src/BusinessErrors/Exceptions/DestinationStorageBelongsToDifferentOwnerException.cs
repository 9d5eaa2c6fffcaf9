/*
 * Detail-free error: the destination storage belongs to a different owner.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class DestinationStorageBelongsToDifferentOwnerException : BusinessException
{
    public override string ErrorCode => "destination_storage_belongs_to_different_owner";
}
