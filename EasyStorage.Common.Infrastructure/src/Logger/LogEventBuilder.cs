/*
 * Collects an optional exception and extra properties for one log entry, then passes the message
 * template's format string and arguments to the supplied log delegate. The properties are pushed
 * into a LoggerContextScope only around that single delegate call and removed right after it, so
 * they reach that entry alone. The builder keeps its state after logging, so calling a Log method
 * twice writes the same event twice.
 */
using Microsoft.Extensions.Logging;

namespace EasyStorage.Common.Infrastructure.Logger;

public class LogEventBuilder
{
    private readonly Action<LogLevel, Exception, string, object[]> _logAction;
    private readonly List<LoggerContextProperty> _properties = [];
    private readonly FormattableString _messageTemplate;
    private Exception _exception;

    public LogEventBuilder(Action<LogLevel, Exception, string, object[]> logAction,
        FormattableString messageTemplate)
    {
        _logAction = logAction;
        _messageTemplate = messageTemplate;
    }

    public LogEventBuilder AddException(Exception exception)
    {
        _exception = exception;
        return this;
    }

    public LogEventBuilder AddProperty(string name, object value)
    {
        // Each property is destructured, so an object is logged as a structured value rather than
        // as its ToString text.
        _properties.Add(new LoggerContextProperty(name, value, true));

        return this;
    }

    public void Log(LogLevel logLevel)
    {
        Execute(logLevel);
    }

    public void LogError()
    {
        Execute(LogLevel.Error);
    }

    public void LogWarning()
    {
        Execute(LogLevel.Warning);
    }

    public void LogInfo()
    {
        Execute(LogLevel.Information);
    }

    public void LogDebug()
    {
        Execute(LogLevel.Debug);
    }

    private void Execute(LogLevel logLevel)
    {
        // The format keeps positional placeholders: $"Order {id}" gives the format "Order {0}"
        // with the arguments [id].
        var template = _messageTemplate.Format;
        var arguments = _messageTemplate.GetArguments();
        
        if (_properties.Count > 0)
        {
            using (var scope = new LoggerContextScope())
            {
                foreach (var property in _properties)
                {
                    scope.SetProperty(property);
                }
                
                _logAction.Invoke(logLevel, _exception, template, arguments);
            }
        }
        else
        {
            _logAction.Invoke(logLevel, _exception, template, arguments);
        }
    }
}
