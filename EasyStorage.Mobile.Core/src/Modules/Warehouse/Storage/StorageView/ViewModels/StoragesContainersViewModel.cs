/*
 * Loads containers from the mobile API page by page into a bindable list, filtered by a typed or
 * scanned code, and opens the details screen for a chosen row. GetContainers either restarts from
 * the first page and swaps in a new collection, or appends the next page; FetchedPages tracks how
 * far it has got. A class-wide flag guarded by a static lock makes overlapping calls return at
 * once. Selecting a row builds a StorageDetailsModel marked as a container and navigates with it.
 */
using System.Windows.Input;
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Models.Container;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Storage.StorageView;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StorageView.ViewModels
{
    public class StoragesContainersViewModel : BaseViewModel
    {
        MvxObservableCollection<ContainerListRowModel> _containers = new();

        public StoragesContainersViewModel(IBaseClassAggregatedService baseClassAggregatedService)
            : base(baseClassAggregatedService)
        {
        }

        /// <summary>
        /// Static, so the lock and the in-progress flag below are shared by every instance of this
        /// view model. While one fetch runs, a call on any instance returns without fetching.
        /// </summary>
        private static readonly object Lock = new();
        private static bool _fetchingContainers = false;

        /// <summary>
        /// With replace true, this requests the first page and replaces Containers; otherwise it
        /// requests the page after those already fetched and appends it. The flag is set inside the
        /// first lock and cleared inside the second, so the HTTP call itself runs outside any lock.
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

            var page = FetchedPages;

            if (replace)
            {
                page = 0;
            }

            // The request gets Filter, page * PageSize and PageSize. With two pages fetched and a
            // page size of 20, an append call sends 40 and 20.
            var getContainersResult =
                await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
                    .Execute(new GetContainersRequest(Filter, page * PageSize, PageSize));

            lock (Lock)
            {
                // A null result leaves the list and the page count untouched, but the flag is
                // still cleared below.
                if (getContainersResult is not null)
                {
                    var toAdd = new MvxObservableCollection<ContainerListRowModel>();
                    if (getContainersResult.Success && getContainersResult.ResponseData.Containers.Any())
                    {
                        toAdd.AddRange(getContainersResult.ResponseData.Containers.Select(c => new ContainerListRowModel
                        {
                            Id = c.Id,
                            Barcode = c.Barcode,
                            IsLocked = c.IsLocked,
                            LocationBarcode = c.LocationBarcode
                        }));
                    }

                    // Replacing assigns a whole new collection, even an empty one, so a filter
                    // with no matches empties the list. An append that brings no rows changes
                    // nothing.
                    if (replace)
                    {
                        FetchedPages = 0;
                        Containers = toAdd;
                    }
                    else if (toAdd.Any())
                    {
                        Containers.AddRange(toAdd);
                    }

                    // The count only grows when rows arrived, so an empty page is requested again
                    // on the next append. After a replace that returns rows, the count ends at 1.
                    if (toAdd.Any())
                    {
                        FetchedPages++;
                    }
                }

                _fetchingContainers = false;
            }
        }

        public MvxObservableCollection<ContainerListRowModel> Containers
        {
            get => _containers;
            set => SetProperty(ref _containers, value);
        }

        private ICommand _containerSelected;

        public ICommand ContainerSelected => 
            _containerSelected ??= new MvxAsyncCommand<ContainerListRowModel>(ShowContainer);

        /// <summary>
        /// Container rows pass both their own barcode and their location barcode, so the details
        /// header shows both, and the lock/unlock buttons are enabled.
        /// </summary>
        public async Task ShowContainer(ContainerListRowModel storage)
        {
            await ShowViewModel<StoragesStorageDetailsViewModel, StorageDetailsModel>(
                new StorageDetailsModel
                {
                    Id = storage.Id,
                    IsLocked = storage.IsLocked,
                    ContainerBarcode = storage.Barcode,
                    LocationBarcode = storage.LocationBarcode,
                    IsLockUnlockButtonVisible = true,
                    StorageType = StorageType.Container
                });
        }

        private int _fetchedPages;

        public int PageSize => BaseClassAggregatedService.PagingOptions.Value.DefaultDataPageSize;

        private int FetchedPages
        {
            get => _fetchedPages;
            set => SetProperty(ref _fetchedPages, value);
        }

        private string _filter;

        public string Filter
        {
            get => _filter;
            // The stored value is whatever GetScannedCodeIfContainsMarkers returns for the
            // incoming text, not the raw text, and that value is what gets sent as the request
            // filter.
            set => SetProperty(ref _filter, value.GetScannedCodeIfContainsMarkers());
        }

        private ICommand _clearFilter;

        public ICommand ClearFilter
        {
            get
            {
                // A new command is built on every read. Running it sets Filter to an empty string,
                // which still passes through the Filter setter.
                _clearFilter = new MvxCommand(() => { Filter = string.Empty; });
                return _clearFilter;
            }
        }
    }
}
