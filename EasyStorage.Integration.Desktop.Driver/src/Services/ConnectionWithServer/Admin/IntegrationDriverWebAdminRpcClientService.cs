/*
 * Admin-side RPC client: it binds IntegrationDriverRpcClientServiceBase to
 * IIntegrationDriverHangFireServerContract and passes the logger, client contract and
 * graceful-exit service through unchanged, adding no behaviour of its own.
 */
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.GlobalState;
using EasyStorage.Integration.Desktop.Driver.Messages.ServerContact;
using EasyStorage.Integration.Desktop.Driver.Services.GracefulExit;

namespace EasyStorage.Integration.Desktop.Driver.Services.ConnectionWithServer.Admin;

public class IntegrationDriverWebAdminRpcClientService : IntegrationDriverRpcClientServiceBase<IIntegrationDriverHangFireServerContract>
{
    public IntegrationDriverWebAdminRpcClientService(
        ILoggerService<IntegrationDriverWebAdminRpcClientService> loggerService,
        IIntegrationDriverClientContract integrationDriverClientService,
        GracefulExitService gracefulExitService) : base(
        loggerService,
        integrationDriverClientService,
        gracefulExitService)
    {
    }
}
