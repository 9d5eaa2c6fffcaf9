/*
 * Async contract that checks a connection with the given settings and reports the outcome as a
 * response message.
 */
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Configuration
{
    public interface ICheckConnectionService
    {
        Task<CheckConnectionToWorkerResponseMessage> CheckConnection(CheckConnectionSettings checkSubiektConnectionSettings);
    }
}
