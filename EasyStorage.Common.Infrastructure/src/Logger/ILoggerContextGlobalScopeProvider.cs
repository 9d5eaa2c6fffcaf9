/*
 * Holds log context properties that apply to every log event of the process.
 */
namespace EasyStorage.Common.Infrastructure.Logger;

public interface ILoggerContextGlobalScopeProvider
{
    LoggerContextGlobalScopeProvider SetProperty(LoggerContextProperty loggerContextProperty);

    List<LoggerContextProperty> GetAllProperties();
}
