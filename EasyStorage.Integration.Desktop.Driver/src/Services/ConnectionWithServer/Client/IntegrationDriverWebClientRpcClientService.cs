/*
 * Web-client counterpart of the admin client: it binds IntegrationDriverRpcClientServiceBase to
 * IIntegrationDriverWebServerContract and forwards its three dependencies to the base constructor,
 * adding no behaviour.
 */
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Integration.Desktop.Driver.Messages.ServerContact;
using EasyStorage.Integration.Desktop.Driver.Services.GracefulExit;

namespace EasyStorage.Integration.Desktop.Driver.Services.ConnectionWithServer.Client;

public class IntegrationDriverWebClientRpcClientService : IntegrationDriverRpcClientServiceBase<IIntegrationDriverWebServerContract>
{
    public IntegrationDriverWebClientRpcClientService(
        ILoggerService<IntegrationDriverWebClientRpcClientService> loggerService,
        IIntegrationDriverClientContract integrationDriverClientService,
        GracefulExitService gracefulExitService) : base(
        loggerService,
        integrationDriverClientService,
        gracefulExitService)
    {
    }
}
