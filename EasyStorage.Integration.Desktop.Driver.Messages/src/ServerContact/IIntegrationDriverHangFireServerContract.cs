namespace EasyStorage.Integration.Desktop.Driver.Messages.ServerContact;

/// <summary>
/// What the admin app offers the driver on its connection; the driver calls nothing on it yet.
/// </summary>
public interface IIntegrationDriverHangFireServerContract;
