/*
 * Declares async operations that clear view history and run actions that were queued for later.
 */
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Core.Infrastructure.History;

public interface IViewHistoryService
{
    Task ClearHistory();
    Task ProcessQueuedActions();
}
