/*
 * Error for a failed Xl login, carrying the integer Result and an optional Error message.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public class XlLoginFailedException : BusinessException
{
    public override string ErrorCode => "xl_login_failed";
    public int Result { get; set; }
    public string? Error { get; set; }

    public XlLoginFailedException() { }

    /// <summary>
    /// After the parameterless constructor, Result is 0 and Error is null.
    /// </summary>
    public XlLoginFailedException(int result, string? error) : this()
    {
        Result = result;
        Error = error;
    }
}
