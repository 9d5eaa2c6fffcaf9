/*
 * Error family for disabling two-factor authentication, with one error for when the allowed
 * deadline has passed.
 */
namespace EasyStorage.Common.Infrastructure.RequestErrors.Exceptions;

public abstract class DisableTwoFactorBaseRequestException : RequestException
{
}

public sealed class TwoFactorCannotBeDisabledDeadlinePassedException : DisableTwoFactorBaseRequestException
{
    public override string ErrorCode => "two_factor_cannot_be_disabled_deadline_passed";
}
