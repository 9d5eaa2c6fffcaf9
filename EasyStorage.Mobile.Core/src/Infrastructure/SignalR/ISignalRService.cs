/*
 * Declares async calls that initialize and disconnect a SignalR connection.
 */
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Core.Infrastructure.SignalR;

public interface ISignalRService
{
    Task Initialize();
    Task Disconnect();
}
