/*
 * Base for request errors; every subclass must supply a string error code.
 */
using EasyStorage.Common.Infrastructure.Exceptions;

namespace EasyStorage.Common.Infrastructure.RequestErrors.Exceptions;

public abstract class RequestException : EasyStorageBaseException
{
    public abstract string ErrorCode { get; }
}
