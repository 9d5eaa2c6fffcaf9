/*
 * Contract for showing messages for nullable business error codes, with the move variant also
 * taking string error data.
 */
using EasyStorage.Common.Infrastructure.Exceptions;

namespace EasyStorage.Mobile.Core.Infrastructure.ApiError;

public interface IApiErrorProcessingService
{
    void ProcessErrorResponse(BusinessLogicErrorCode? errorCode);
    void ProcessMoveErrorResponse(BusinessLogicErrorCode? errorCode, Dictionary<string, string> errorDataDictionary);
}
