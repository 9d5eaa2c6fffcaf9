/*
 * Error kinds for ApiResultBaseModel.ErrorType; only the values 1 and 4 are defined.
 */
namespace EasyStorage.Common.Infrastructure.Api;

public enum ResultErrorType
    {
        General = 1,
        Cancellation = 4
    }
