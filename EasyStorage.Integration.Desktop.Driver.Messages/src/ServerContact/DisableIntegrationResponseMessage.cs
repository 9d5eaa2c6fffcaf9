/*
 * Empty response type for a disable call, carrying no data.
 */
namespace EasyStorage.Integration.Desktop.Driver.Messages.ServerContact;

public class DisableIntegrationResponseMessage;
