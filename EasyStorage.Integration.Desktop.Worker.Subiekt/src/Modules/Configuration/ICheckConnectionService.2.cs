/*
 * Contract for testing a connection from the given settings and returning the outcome
 * asynchronously as a worker response message.
 */
using System.Threading.Tasks;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Configuration
{
    public interface ICheckConnectionService
    {
        Task<CheckConnectionToWorkerResponseMessage> CheckConnection(CheckConnectionSettings checkSubiektConnectionSettings);
    }
}
