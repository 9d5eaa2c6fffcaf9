/*
 * Holds the version string returned in a web app version response.
 */
namespace EasyStorage.Integration.Desktop.Driver.Messages.Messages;

public class WebAppVersionResponseMessage
{
    public string Version { get; set; }
}
