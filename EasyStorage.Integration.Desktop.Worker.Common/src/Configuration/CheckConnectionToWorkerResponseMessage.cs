/*
 * The answer to a connection check: an IsAlive flag, plus a success flag and an exception message
 * for the database check and for the API check.
 */
namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration;

public class CheckConnectionToWorkerResponseMessage
{
    public bool IsAlive { get; set; }
    public bool DbConnectionSuccess { get; set; }
    public string DbConnectionExceptionMessage { get; set; }
    public bool ApiConnectionSuccess { get; set; }
    public string ApiConnectionExceptionMessage { get; set; }
}
