/*
 * Request error whose code is the fixed string no_request_exception.
 */
namespace EasyStorage.Common.Infrastructure.RequestErrors.Exceptions;

public sealed class NoRequestException : RequestException
{
    public override string ErrorCode => "no_request_exception";
}
