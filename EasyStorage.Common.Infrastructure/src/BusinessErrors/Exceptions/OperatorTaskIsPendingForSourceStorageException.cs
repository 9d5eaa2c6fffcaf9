/*
 * Detail-free error: an operator task is pending for the source storage.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class OperatorTaskIsPendingForSourceStorageException : BusinessException
{
    public override string ErrorCode => "operator_task_is_pending_for_source_storage";
}
