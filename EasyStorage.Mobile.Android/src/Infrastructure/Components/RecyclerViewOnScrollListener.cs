/*
 * Requests the next page of a list when a downward scroll brings the view near its end. A
 * lock-guarded flag lets one fetch run at a time; the continuation clears it whether the fetch
 * succeeded or failed, then rethrows any fault so LogExceptionIfAny can log it.
 */
using AndroidX.RecyclerView.Widget;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;

namespace EasyStorage.Mobile.Android.Infrastructure.Components;

public class RecyclerViewOnScrollListener(int loadWhenNItemsToTheEnd, Func<Task> onFetchNext) : RecyclerView.OnScrollListener
{
    private readonly int _loadWhenNItemsToTheEnd = loadWhenNItemsToTheEnd;
    private readonly Func<Task> _onFetchNext = onFetchNext;
    private bool _loading;
    
    private readonly object _lock = new();

    public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
    {
        base.OnScrolled(recyclerView, dx, dy);

        var visibleItemCount = recyclerView.ChildCount;
        var itemCount = recyclerView.GetAdapter()!.ItemCount;
        // Null when the layout manager is not a LinearLayoutManager, which makes the end check
        // below false so nothing loads; position 0 never triggers either. E.g. first visible 40,
        // 10 children, threshold 5, 55 items: 40+10+5 >= 55, so a fetch starts.
        var firstVisibleItemPosition = (recyclerView.GetLayoutManager() as LinearLayoutManager)?.FindFirstVisibleItemPosition();

        // Scrolling down
        if (dy > 0)
        {
            // Check wether user has reached the end of list
            if (firstVisibleItemPosition > 0 && (firstVisibleItemPosition + visibleItemCount + _loadWhenNItemsToTheEnd) >= itemCount)
            {
                // Check wether the list can load more items
                lock (_lock)
                {
                    if (_loading)
                    {
                        return;
                    }

                    _loading = true;
                }
                    
                _ = _onFetchNext().ContinueWith(t =>
                {
                    lock (_lock)
                    {
                        _loading = false;
                    }

                    t.GetAwaiter().GetResult();
                }).LogExceptionIfAny(ServiceLocator.LoggerServiceFactory).ConfigureAwait(false); 
            }
        }     
    }
}
