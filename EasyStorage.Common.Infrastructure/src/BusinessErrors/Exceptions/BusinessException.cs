/*
 * Root of every business error here; each subclass returns one fixed snake_case ErrorCode.
 */
using EasyStorage.Common.Infrastructure.Exceptions;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public abstract class BusinessException : EasyStorageBaseException
{
    public abstract string ErrorCode { get; }
    protected BusinessException() { }
    /// <summary>
    /// A null innerException throws while its Message is read, before the base constructor runs.
    /// </summary>
    protected BusinessException(Exception innerException) : base(innerException.Message, innerException) { }
}
