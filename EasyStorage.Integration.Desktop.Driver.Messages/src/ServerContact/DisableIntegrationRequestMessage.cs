/*
 * Names, by its Guid, the integration that a disable request targets.
 */
namespace EasyStorage.Integration.Desktop.Driver.Messages.ServerContact;

public class DisableIntegrationRequestMessage
{
    public Guid IntegrationId { get; set; }
}
