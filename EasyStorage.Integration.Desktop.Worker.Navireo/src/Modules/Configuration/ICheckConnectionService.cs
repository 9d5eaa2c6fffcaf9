/*
 * Asynchronously checks the given connection settings and answers with a response message for the
 * worker.
 */
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Configuration
{
    public interface ICheckConnectionService
    {
        Task<CheckConnectionToWorkerResponseMessage> CheckConnection(CheckConnectionSettings checkSubiektConnectionSettings);
    }
}
