/*
 * Detail-free error: the operator task is already completed.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class OperatorTaskAlreadyCompletedException : BusinessException
{
    public override string ErrorCode => "operator_task_already_completed";
}
