/*
 * Lists containers page by page from the server and opens the details screen for the one the user
 * picks. GetContainers either starts again from the first page or appends the next page, working
 * out the offset from the count of pages fetched so far. A static flag under a static lock lets
 * only one fetch run at a time across all instances. ShowContainer builds a StorageDetailsModel
 * marked as a container with the lock buttons enabled.
 */
using System.Windows.Input;
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Models.Container;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Storage.StorageView;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StoragesView.ViewModels;

public class StoragesContainersViewModel : BaseViewModel
{
    private static readonly object Lock = new();

    /// <summary>
    /// Static and shared with every instance. It is set and cleared only inside the lock, so a call
    /// made while a fetch is running returns at once without fetching.
    /// </summary>
    private static bool _fetchingContainers;

    private MvxObservableCollection<ContainerListRowModel> _containers = new();
    public MvxObservableCollection<ContainerListRowModel> Containers
    {
        get => _containers;
        set => SetProperty(ref _containers, value);
    }

    private ICommand _containerSelected;
    public ICommand ContainerSelected
    {
        get
        {
            _containerSelected ??= new MvxAsyncCommand<ContainerListRowModel>(ShowContainer);

            return _containerSelected;
        }
    }

    /// <summary>
    /// Read from the options each time, so the offset and the page size in one request use the same
    /// current value.
    /// </summary>
    public int PageSize => BaseClassAggregatedService.PagingOptions.Value.DefaultDataPageSize;

    /// <summary>
    /// Counts only pages that returned rows; it is the page index for the next append.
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

    public StoragesContainersViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
    { }

    /// <summary>
    /// With replace true the first page is fetched and the list is swapped; otherwise the next page
    /// is appended. For example, with PageSize 20 and FetchedPages 2, an append requests skip 40,
    /// take 20, and moves FetchedPages to 3 if rows come back.
    /// </summary>
    public async Task GetContainers(bool replace)
    {
        lock (Lock)
        {
            if (_fetchingContainers)
            {
                return;
            }

            _fetchingContainers = true;
        }

        // Read outside the lock, after the flag is claimed, so no other fetch can change it
        // meanwhile.
        var currentFetchedPages = FetchedPages;
        if (replace)
        {
            currentFetchedPages = 0;
        }

        var containers = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
            .Execute(new GetContainersRequest(Filter, currentFetchedPages * PageSize, PageSize));

        lock (Lock)
        {
            // A null response changes nothing except clearing the busy flag below.
            if (containers is not null)
            {
                var items = new MvxObservableCollection<ContainerListRowModel>();

                // An unsuccessful response gives an empty page; with replace true this still
                // clears the list.
                if (containers.Success && containers.ResponseData.Containers.Any())
                {
                    items.AddRange(containers.ResponseData.Containers.Select(c => new ContainerListRowModel
                    {
                        Id = c.Id,
                        Barcode = c.Barcode,
                        IsLocked = c.IsLocked,
                        LocationBarcode = c.LocationBarcode
                    }));
                }

                // Resetting to zero before the increment leaves FetchedPages at 1 after a
                // non-empty first page and at 0 after an empty one.
                if (replace)
                {
                    FetchedPages = 0;
                    Containers = items;
                }
                else
                {
                    if (items.Any())
                    {
                        Containers.AddRange(items);
                    }
                }

                // An empty page does not advance the count, so the next append asks for the same
                // offset again.
                if (items.Any())
                {
                    FetchedPages++;
                }
            }

            // Cleared on every completed path, so the next call can fetch.
            _fetchingContainers = false;
        }
    }

    public async Task ShowContainer(ContainerListRowModel storage)
    {
        // Both barcodes are passed, so the details header shows the container with its location.
        await ShowViewModel<StorageDetailsViewModel, StorageDetailsModel>(new StorageDetailsModel
        {
            Id = storage.Id,
            IsLocked = storage.IsLocked,
            ContainerBarcode = storage.Barcode,
            LocationBarcode = storage.LocationBarcode,
            IsLockUnlockButtonVisible = true,
            StorageType = StorageType.Container
        });
    }
}
