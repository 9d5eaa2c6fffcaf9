/*
 * Lists locations page by page from the server and opens the details screen for the chosen one,
 * using the same paging, filter and single-fetch rules as the containers list. GetLocations works
 * out the offset from FetchedPages and PageSize, then replaces or extends Locations. A static flag
 * under a static lock lets only one location fetch run at a time across all instances.
 */
using System.Windows.Input;
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Models.Location;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Storage.StorageView;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StoragesView.ViewModels;

public class StoragesLocationsViewModel : ChildBaseViewModel<StoragesMainViewModel>
{
    private static readonly object Lock = new();

    /// <summary>
    /// Static and shared with every instance; a call made while a fetch holds it returns at once.
    /// </summary>
    private static bool _fetchingLocations;

    private MvxObservableCollection<LocationListRowModel> _locations = new();
    public MvxObservableCollection<LocationListRowModel> Locations
    {
        get => _locations;
        set => SetProperty(ref _locations, value);
    }

    private ICommand _locationSelected;
    public ICommand LocationSelected
    {
        get
        {
            _locationSelected ??= new MvxAsyncCommand<LocationListRowModel>(ShowLocation);

            return _locationSelected;
        }
    }

    public int PageSize => BaseClassAggregatedService.PagingOptions.Value.DefaultDataPageSize;

    /// <summary>
    /// Counts only non-empty pages and gives the offset for the next append.
    /// </summary>
    private int _fetchedPages;
    private int FetchedPages
    {
        get => _fetchedPages;
        set => SetProperty(ref _fetchedPages, value);
    }

    private string _filter;
    public string Filter
    {
        get => _filter;
        set
        {
            // Stores the result of the scanned-code extension rather than the raw text; the next
            // GetLocations call sends it to the server.
            var scannedCode = value.GetScannedCodeIfContainsMarkers();

            SetProperty(ref _filter, scannedCode);
        }
    }

    private ICommand _clearFilter;
    public ICommand ClearFilter
    {
        get
        {
            _clearFilter = new MvxCommand(() => Filter = string.Empty);

            return _clearFilter;
        }
    }

    public StoragesLocationsViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
    { }

    /// <summary>
    /// With replace true it fetches from offset zero and swaps the list; otherwise it appends the
    /// next page. For example, with PageSize 25 and FetchedPages 1, an append requests skip 25,
    /// take 25.
    /// </summary>
    public async Task GetLocations(bool replace)
    {
        lock (Lock)
        {
            if (_fetchingLocations)
            {
                return;
            }

            _fetchingLocations = true;
        }

        var currentFetchedPages = FetchedPages;
        if (replace)
        {
            currentFetchedPages = 0;
        }

        var locations = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
            .Execute(new GetLocationsRequest(Filter, currentFetchedPages * PageSize, PageSize));

        // Runs after the await, so the list and counter update under the same lock the guard used.
        lock (Lock)
        {
            if (locations is not null)
            {
                var items = new MvxObservableCollection<LocationListRowModel>();

                // A failed call or one with no rows gives an empty page, which on replace clears
                // the list.
                if (locations.Success && locations.ResponseData.Locations.Any())
                {
                    items.AddRange(locations.ResponseData.Locations.Select(l => new LocationListRowModel
                    {
                        Id = l.Id,
                        Barcode = l.Barcode,
                        IsLocked = l.IsLocked
                    }));
                }

                if (replace)
                {
                    // Reset before the increment below, so a non-empty first page leaves the count
                    // at 1.
                    FetchedPages = 0;
                    Locations = items;
                }
                else
                {
                    if (items.Any())
                    {
                        Locations.AddRange(items);
                    }
                }

                // An empty page does not advance the count, so the same offset is asked for again
                // next time.
                if (items.Any())
                {
                    FetchedPages++;
                }
            }

            // Cleared on every path that gets here, letting the next fetch start.
            _fetchingLocations = false;
        }
    }

    public async Task ShowLocation(LocationListRowModel storage)
    {
        // No container barcode is passed, so the details header shows just the location barcode.
        await ShowViewModel<StorageDetailsViewModel, StorageDetailsModel>(new StorageDetailsModel
        {
            Id = storage.Id,
            IsLocked = storage.IsLocked,
            LocationBarcode = storage.Barcode,
            IsLockUnlockButtonVisible = true,
            StorageType = StorageType.Location
        });
    }
}
