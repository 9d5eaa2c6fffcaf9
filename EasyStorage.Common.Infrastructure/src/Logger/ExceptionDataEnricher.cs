using System.Collections;
using Serilog.Core;
using Serilog.Events;

namespace EasyStorage.Common.Infrastructure.Logger;

/// <summary>
///     This enricher extracts string keys and their associated values from the exception's Data collection.
///     The keys and values are then structured into a new Dictionary&lt;string, object&gt;, which is stored in the log event
///     as a destructured property named "ExceptionData".
///     Benefits:
///     * Structured logging: By storing exception data in a structured format on its own property, it becomes easier to query,
///     filter, and analyze specific pieces of information when using structured logging tools. This can be particularly
///     helpful when diagnosing issues or identifying patterns in logged exceptions.
///     * Better integration: If the logged data is inspected by another service or logging system, just structure makes sure
///     the information can be parsed effectively, and the properties can be displayed, filtered or analyzed.
///     * Avoiding property name conflicts: By grouping exception data under a single property named "ExceptionData," any
///     potential name collisions with other properties in the log event are prevented.
/// </summary>
public class ExceptionDataEnricher : ILogEventEnricher
{
    public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
    {
        if (logEvent.Exception == null || logEvent.Exception.Data.Count == 0)
        {
            return;
        }

        var exceptionDataDictionary = logEvent.Exception.Data.Cast<DictionaryEntry>()
            .Where(e => e.Key is string)
            .ToDictionary(e => (string) e.Key, e => e.Value);

        var exceptionDataProperty = propertyFactory.CreateProperty("ExceptionData", exceptionDataDictionary, true);

        logEvent.AddPropertyIfAbsent(exceptionDataProperty);
    }
}
