/*
 * Describes one name and value pair to attach to log events, with a flag that says whether the
 * value is destructured. The string constants give shared names for common properties.
 */
using EasyStorage.Common.Infrastructure.Json;

namespace EasyStorage.Common.Infrastructure.Logger;

public class LoggerContextProperty
{
    public const string UserId = nameof(UserId);
    public const string UserName = nameof(UserName);
    public const string Build = nameof(Build);
    public const string ComputerName = nameof(ComputerName);
    public const string ProcessId = nameof(ProcessId);
    public const string TenantName = nameof(TenantName);
    public const string InstanceIdentifier = nameof(InstanceIdentifier);
    public const string OperationCorrelationId = nameof(OperationCorrelationId);
    public const string MessageId = nameof(MessageId);

    public LoggerContextProperty(string name, object value, bool destructureObjects = false)
    {
        Name = name;
        Value = value;
        DestructureObjects = destructureObjects;
    }

    /// <summary>
    /// Serializes the collection to a JSON string up front and turns destructuring off, so the log
    /// gets that text rather than the objects.
    /// </summary>
    public LoggerContextProperty(string name, IEnumerable<object> collection, DefaultJsonService jsonService)
        : this(name, jsonService.Serialize(collection), false)
    {
    }

    public string Name { get; }

    public object Value { get; }

    public bool DestructureObjects { get; }
}
