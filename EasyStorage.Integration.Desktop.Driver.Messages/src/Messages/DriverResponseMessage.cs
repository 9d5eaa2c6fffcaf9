/*
 * Carries a response's text message, a success flag and a string data payload.
 */
namespace EasyStorage.Integration.Desktop.Driver.Messages.Messages;

public class DriverResponseMessage
{
    public string Message { get; set; }

    public bool Success { get; set; }

    public string Data { get; set; }
}
