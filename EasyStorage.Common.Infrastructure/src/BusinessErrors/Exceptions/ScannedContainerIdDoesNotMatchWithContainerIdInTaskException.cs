/*
 * Detail-free error: the scanned container id differs from the task's container id.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ScannedContainerIdDoesNotMatchWithContainerIdInTaskException : BusinessException
{
    public override string ErrorCode => "scanned_container_id_does_not_match_with_container_id_in_task";
}
