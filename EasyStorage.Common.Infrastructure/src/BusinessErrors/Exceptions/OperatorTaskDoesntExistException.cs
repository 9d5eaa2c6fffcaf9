/*
 * Detail-free error: the operator task does not exist.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class OperatorTaskDoesntExistException : BusinessException
{
    public override string ErrorCode => "operator_task_doesnt_exist";
}
