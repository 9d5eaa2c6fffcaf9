/*
 * Keeps at most one property per name, so setting a name again replaces the earlier entry.
 * GetAllProperties returns a new list, so changing that list leaves the stored properties as they
 * are.
 */
namespace EasyStorage.Common.Infrastructure.Logger;

public class LoggerContextGlobalScopeProvider : ILoggerContextGlobalScopeProvider
{
    private readonly Dictionary<string, LoggerContextProperty> _properties = [];

    public LoggerContextGlobalScopeProvider SetProperty(LoggerContextProperty loggerContextProperty)
    {
        if (_properties.ContainsKey(loggerContextProperty.Name))
        {
            _properties[loggerContextProperty.Name] = loggerContextProperty;
        }
        else
        {
            _properties.Add(loggerContextProperty.Name, loggerContextProperty);
        }

        return this;
    }

    public List<LoggerContextProperty> GetAllProperties()
    {
        return [.. _properties.Values];
    }
}
