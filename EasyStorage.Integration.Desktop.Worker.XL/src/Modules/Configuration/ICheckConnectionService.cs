/*
 * Declares the contract for testing database and XL API connectivity with the given XL settings
 * and returning both results in one message.
 */
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration.XL;
using System.Threading.Tasks;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Configuration;

public interface ICheckConnectionService
{
    public Task<CheckConnectionToWorkerResponseMessage> CheckConnection(
        CheckXLConnectionSettings checkXLConnectionSettings);
}
