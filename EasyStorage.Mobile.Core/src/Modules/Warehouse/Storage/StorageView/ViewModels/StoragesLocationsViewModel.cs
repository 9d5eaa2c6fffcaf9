/*
 * Loads storage locations from the mobile API page by page into a bindable list, filtered by a
 * typed or scanned code, and opens the details screen for a chosen location. GetLocations either
 * restarts from the first page and replaces the collection, or appends the next page, with
 * FetchedPages counting pages that returned rows. A static lock and flag shared by all instances
 * make overlapping loads return immediately. This view model is a child of StoragesMainViewModel.
 */
using System.Windows.Input;
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Models.Location;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Storage.StorageView;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StorageView.ViewModels
{
    public class StoragesLocationsViewModel : ChildBaseViewModel<StoragesMainViewModel>
    {
        MvxObservableCollection<LocationListRowModel> _locations = new();

        public StoragesLocationsViewModel(IBaseClassAggregatedService baseClassAggregatedService)
            : base(baseClassAggregatedService)
        {
        }

        /// <summary>
        /// Static, so every instance shares this lock and flag. A load in progress on one instance
        /// makes calls on any other instance return without fetching.
        /// </summary>
        private static readonly object Lock = new();
        private static bool _fetchingLocations = false;

        /// <summary>
        /// replace forces page 0 and swaps in a new list; otherwise the next unfetched page is
        /// requested and appended. The HTTP call runs between the two locked sections, so the lock
        /// is never held while awaiting.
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

            var page = FetchedPages;

            if (replace)
            {
                page = 0;
            }

            // The request gets Filter, page * PageSize and PageSize. For example, one page fetched
            // with a page size of 25 sends 25 and 25.
            var getLocationsResult =
                await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
                    .Execute(new GetLocationsRequest(Filter, page * PageSize, PageSize));

            lock (Lock)
            {
                // A null result changes neither the list nor the count, but the flag is still
                // reset below.
                if (getLocationsResult is not null)
                {
                    var toAdd = new MvxObservableCollection<LocationListRowModel>();
                    if (getLocationsResult.Success && getLocationsResult.ResponseData.Locations.Any())
                    {
                        toAdd.AddRange(getLocationsResult.ResponseData.Locations.Select(l => new LocationListRowModel
                        {
                            Id = l.Id,
                            Barcode = l.Barcode,
                            IsLocked = l.IsLocked
                        }));
                    }

                    // A replace always assigns the new collection, so a filter without matches
                    // clears the list. An append with no rows leaves everything as it was.
                    if (replace)
                    {
                        FetchedPages = 0;
                        Locations = toAdd;
                    }
                    else if (toAdd.Any())
                    {
                        Locations.AddRange(toAdd);
                    }

                    // Empty pages do not advance the count, so the same page is asked for again
                    // next time. A replace with rows leaves the count at 1.
                    if (toAdd.Any())
                    {
                        FetchedPages++;
                    }
                }

                _fetchingLocations = false;
            }
        }

        public MvxObservableCollection<LocationListRowModel> Locations
        {
            get => _locations;
            set => SetProperty(ref _locations, value);
        }

        private ICommand _locationSelected;

        public ICommand LocationSelected => _locationSelected ??= new MvxAsyncCommand<LocationListRowModel>(ShowLocation);

        /// <summary>
        /// Locations have no container barcode, so FullAddress on the details screen is just this
        /// barcode. The lock/unlock buttons are enabled.
        /// </summary>
        public async Task ShowLocation(LocationListRowModel storage)
        {
            await ShowViewModel<StoragesStorageDetailsViewModel, StorageDetailsModel>(
                new StorageDetailsModel
                {
                    Id = storage.Id,
                    IsLocked = storage.IsLocked,
                    LocationBarcode = storage.Barcode,
                    IsLockUnlockButtonVisible = true,
                    StorageType = StorageType.Location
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
            // The stored filter is the result of GetScannedCodeIfContainsMarkers on the incoming
            // text.
            set => SetProperty(ref _filter, value.GetScannedCodeIfContainsMarkers());
        }
        private ICommand _clearFilter;

        public ICommand ClearFilter
        {
            get
            {
                // Every read creates a new command. It sets Filter to an empty string through the
                // setter above.
                _clearFilter = new MvxCommand(() => { Filter = string.Empty; });
                return _clearFilter;
            }
        }
    }
}
