/*
 * Contract for testing connection settings and reporting the outcome asynchronously as a
 * CheckConnectionToWorkerResponseMessage.
 */
using System.Threading.Tasks;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Configuration;

public interface ICheckConnectionService
{
    public Task<CheckConnectionToWorkerResponseMessage> CheckConnection(CheckConnectionSettings checkSubiektConnectionSettings);
}
