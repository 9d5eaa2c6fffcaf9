/*
 * Detail-free error: the operator task was canceled.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class OperatorTaskCanceledException : BusinessException
{
    public override string ErrorCode => "operator_task_canceled";
}
