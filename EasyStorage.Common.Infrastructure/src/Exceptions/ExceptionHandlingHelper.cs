/*
 * Both overloads end in one method that picks a log level from the exception's type and sends a
 * single event through the logger service.
 */
namespace EasyStorage.Common.Infrastructure.Exceptions;

using System;
using EasyStorage.Common.Infrastructure.Logger;
using Microsoft.Extensions.Logging;

public class ExceptionHandlingHelper
{
    public static void LogExceptionWithLogLevelBasedOnExceptionType(ILoggerServiceBase loggerService, Exception exception)
    {
        // The exception's own message is used as the log text, so exception must not be null.
        LogExceptionWithLogLevelBasedOnExceptionType(loggerService, exception, $"{exception.Message}");
    }

    public static void LogExceptionWithLogLevelBasedOnExceptionType(ILoggerServiceBase loggerService, Exception exception, FormattableString message)
    {
        // Arms are checked top to bottom, so an EasyStorageBaseException whose IsRetryable is
        // false falls through to Error.
        LogLevel logLevel = exception switch
        {
            Infrastructure.BusinessErrors.Exceptions.BusinessException _ => LogLevel.Information,
            EasyStorageExternalSystemException _ => LogLevel.Information,
            EasyStorageImportBaseException _ => LogLevel.Information,
            EasyStorageBaseException easyStorageException when easyStorageException.IsRetryable => LogLevel.Information,
            _ => LogLevel.Error
        };

        // The event gets the message, then the exception, then is logged at the chosen level.
        loggerService.CreateEvent(message).AddException(exception).Log(logLevel);
    }
}
