/*
 * Builds LogEventBuilder instances whose delegate forwards to an ILogger created by the factory.
 * The base class logs under the fixed category "EasyStorage". The generic subclass overrides
 * CreateEvent to log under the TContext category instead, which is the source name the Serilog
 * wrapper sink checks.
 */
using Microsoft.Extensions.Logging;

namespace EasyStorage.Common.Infrastructure.Logger;

public class LoggerServiceCommonImplementationBaseService : ILoggerServiceBase
{
    private readonly ILogger _logger;

    public LoggerServiceCommonImplementationBaseService(ILoggerFactory loggerFactory)
    {
        _logger = loggerFactory.CreateLogger("EasyStorage");
    }

    public virtual LogEventBuilder CreateEvent(FormattableString messageTemplate)
    {
        return new LogEventBuilder((logLevel, exception, template, parameters) =>
            _logger.Log(logLevel, exception, template, parameters ?? []), messageTemplate);
    }
}

public class LoggerServiceCommonImplementationService<TContext>
    : LoggerServiceCommonImplementationBaseService, ILoggerService<TContext>
{
    /// <summary>
    /// This logger is kept apart from the base class's private one, which the override never uses.
    /// </summary>
    private readonly ILogger _logger;

    public LoggerServiceCommonImplementationService(ILoggerFactory loggerFactory) : base(loggerFactory)
    {
        _logger = loggerFactory.CreateLogger<TContext>();
    }

    public override LogEventBuilder CreateEvent(FormattableString messageTemplate)
    {
        return new LogEventBuilder((logLevel, exception, template, parameters) =>
            _logger.Log(logLevel, exception, template, parameters ?? []), messageTemplate);
    }
}
