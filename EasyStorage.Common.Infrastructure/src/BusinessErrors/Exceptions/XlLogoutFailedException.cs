/*
 * Error for a failed Xl logout, carrying the integer Result and an optional Error message.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public class XlLogoutFailedException : BusinessException
{
    public override string ErrorCode => "xl_logout_failed";
    public int Result { get; set; }
    public string? Error { get; set; }

    public XlLogoutFailedException() { }

    /// <summary>
    /// After the parameterless constructor, Result is 0 and Error is null.
    /// </summary>
    public XlLogoutFailedException(int result, string? error) : this()
    {
        Result = result;
        Error = error;
    }
}
