/*
 * Detail-free error: the operator task is assigned to a different user.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class OperatorTaskAssignedToDifferentUserException : BusinessException
{
    public override string ErrorCode => "operator_task_assigned_to_different_user";
}
