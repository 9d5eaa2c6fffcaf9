/*
 * Detail-free error: a control step tried to confirm more than was picked.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ControlCannotConfirmMoreThanPickedException : BusinessException
{
    public override string ErrorCode => "control_cannot_confirm_more_than_picked";
}
