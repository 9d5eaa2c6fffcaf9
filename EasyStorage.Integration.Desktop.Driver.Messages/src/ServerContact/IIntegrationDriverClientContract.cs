/*
 * Lists the calls made on an integration driver client: process a worker request into a string
 * reply, fetch client details, and disable an integration.
 */
using EasyStorage.Integration.Desktop.Driver.Messages.Messages;

namespace EasyStorage.Integration.Desktop.Driver.Messages.ServerContact;

public interface IIntegrationDriverClientContract
{
    Task<string> ProcessMessage(WorkerRequestMessage request);
    Task<ClientDetailsModel> GetClientDetails();
    Task<DisableIntegrationResponseMessage> DisableIntegration(DisableIntegrationRequestMessage request);
}
