/*
 * Carries one request sent to an integration. It holds an optional command name with its JSON
 * argument text, the assembly and type names that identify the expected response, and an optional
 * log level.
 */
using Microsoft.Extensions.Logging;

namespace EasyStorage.Integration.Desktop.Driver.Messages.Messages;

public class WorkerRequestMessage
{
    public WorkerRequestMessage(Guid integrationId, string? messageCommand, string? messageCommandArgumentJson,
        string messageResponseAssemblyName, string messageResponseType, LogLevel? logLevel)
    {
        IntegrationId = integrationId;
        MessageCommand = messageCommand;
        // The constructor's messageCommandArgumentJson parameter is stored under the
        // MessageCommandArgumentSettingsJson property name.
        MessageCommandArgumentSettingsJson = messageCommandArgumentJson;
        MessageResponseAssemblyName = messageResponseAssemblyName;
        MessageResponseType = messageResponseType;
        LogLevel = logLevel;
    }

    public Guid IntegrationId { get; set; }

    public string? MessageCommand { get; set; }

    public string? MessageCommandArgumentSettingsJson { get; set; }

    public string MessageResponseAssemblyName { get; set; }
    public string MessageResponseType { get; set; }
    /// <summary>
    /// This property is get-only, so only the constructor can set it, unlike the other properties.
    /// </summary>
    public LogLevel? LogLevel { get; }
}
