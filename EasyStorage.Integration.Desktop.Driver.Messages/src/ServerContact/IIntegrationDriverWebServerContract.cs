namespace EasyStorage.Integration.Desktop.Driver.Messages.ServerContact;

/// <summary>
/// What the web app offers the driver on its connection; the driver calls nothing on it yet.
/// </summary>
public interface IIntegrationDriverWebServerContract;
