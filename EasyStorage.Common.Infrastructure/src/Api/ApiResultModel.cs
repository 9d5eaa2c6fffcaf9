/*
 * Wraps every API reply with a success flag, timing and error details, and ApiResultModel<T> adds
 * the typed payload. The untyped base lets callers check the outcome without knowing T.
 */
using EasyStorage.Common.Infrastructure.Exceptions;

namespace EasyStorage.Common.Infrastructure.Api;

public abstract class ApiResultBaseModel
{
    public bool Success { get; set; }
    public double? ResponseDurationMilliseconds { get; set; }
    public ResultErrorType? ErrorType { get; set; }
    public string ErrorMessage { get; set; }
    /// <summary>
    /// Starts as an empty list, so errors can be added without a null check.
    /// </summary>
    public List<EasyStorageBaseException> Errors { get; set; } = new();
}

public class ApiResultModel<T> : ApiResultBaseModel
{
    public T ResponseData { get; set; }
}
