/*
 * Pages through the free locations for the counts row selected in the parent view model.
 * InitializeView loads the first page, then reloads from offset zero whenever the parent's
 * selection changes to a non-null row. GetFreeLocations(true) restarts at offset zero and bumps a
 * version counter. GetFreeLocations() appends the next page. Because of the version counter, a
 * reload supersedes an append still in flight: the older response is discarded and does not clear
 * the busy flag. _fetchedLocationsPage counts the pages appended so far and drives the next
 * offset.
 */
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Storage.StorageView;
using MvvmCross.ViewModels;
using System.Linq;
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StorageInputControlView.ViewModels
{
    public class StorageInputControlContainerDetailsFreeLocationsViewModel : ChildBaseViewModel<StorageInputControlContainerDetailsViewModel>
    {
        #region ViewModel Properties

        private MvxObservableCollection<FreeLocationsRowModel> _freeLocations = new MvxObservableCollection<FreeLocationsRowModel>();

        #endregion

        public StorageInputControlContainerDetailsFreeLocationsViewModel(IBaseClassAggregatedService baseClassAggregatedService) 
            : base(baseClassAggregatedService)
        { }

        public override async Task InitializeView()
        {
            await LoadInitialData();

            // The callback ignores a change to null, so clearing the selection leaves the current
            // list in place.
            WatchProperty(ParentViewModel, nameof(ParentViewModel.SelectedFreeLocationCounts), async () =>
            {
                if (ParentViewModel.SelectedFreeLocationCounts != null)
                {
                    await LoadInitialData();
                }
            });
        }

        private async Task LoadInitialData()
        {
            if (ParentViewModel.SelectedFreeLocationCounts == null)
            {
                return;
            }

            // The page count and the list are reset before the request, so old rows disappear
            // immediately rather than after the response arrives.
            _fetchedLocationsPage = 0;
            FreeLocations = new MvxObservableCollection<FreeLocationsRowModel>();
            await GetFreeLocations(true);
        }

        private static readonly object Lock = new object();
        private bool _fetchingLocations = false;
        private int _fetchedLocationsPage = 0;
        private int _requestVersion = 0;

        public async Task GetFreeLocations(bool replace = false)
        {
            if (ParentViewModel.SelectedFreeLocationCounts == null)
            {
                return;
            }

            int version;
            lock (Lock)
            {
                // A replace bypasses the busy check, so a new selection is never blocked by a page
                // append that is still loading.
                if (_fetchingLocations && !replace)
                {
                    return;
                }

                _fetchingLocations = true;
                // Example: an append runs under version 3, and a replace then raises the counter
                // to 4. When the append returns, 3 no longer matches 4, so its rows are dropped.
                version = replace ? ++_requestVersion : _requestVersion;
            }

            try
            {
                // With two pages fetched and PageSize 20, the next append asks for offset 40.
                var offset = replace ? 0 : _fetchedLocationsPage * PageSize;

                var result = await BaseClassAggregatedService.HttpApiClientFactory
                    .GetMobileApiAuthorizedClient()
                    .Execute(new GetFreeLocationsRequest(
                        ParentViewModel.SelectedFreeLocationCounts.WarehouseId,
                        ParentViewModel.SelectedFreeLocationCounts.OwnerId,
                        ParentViewModel.SelectedFreeLocationCounts.LocationTypeId,
                        offset,
                        PageSize));

                // Stale or failed responses leave the list and the page count unchanged.
                if (version == _requestVersion && result.Success && result.ResponseData != null)
                {
                    var locations = new MvxObservableCollection<FreeLocationsRowModel>();

                    if (result.ResponseData.Locations.Any())
                    {
                        locations.AddRange(
                            result.ResponseData.Locations
                                .Select(l => new FreeLocationsRowModel(l)));
                    }

                    if (replace)
                    {
                        FreeLocations = locations;
                        // An empty first page keeps the count at 0, so the next append asks for
                        // offset 0 again.
                        _fetchedLocationsPage = locations.Any() ? 1 : 0;
                    }
                    else if (locations.Any())
                    {
                        // An empty page in append mode neither adds rows nor advances the count,
                        // so a later call asks for the same offset.
                        FreeLocations.AddRange(locations);
                        _fetchedLocationsPage++;
                    }
                }
            }
            finally
            {
                lock (Lock)
                {
                    // Only the newest request clears the flag; a superseded one leaves it set for
                    // the newer request to release.
                    if (version == _requestVersion)
                    {
                        _fetchingLocations = false;
                    }
                }
            }
        }

        public MvxObservableCollection<FreeLocationsRowModel> FreeLocations
        {
            get => _freeLocations;
            set => SetProperty(ref _freeLocations, value);
        }

        public FreeLocationCountsRowModel SelectedFreeLocationCounts => ParentViewModel.SelectedFreeLocationCounts;

        public string SelectedFreeLocationCountsDescription
        {
            get
            {
                if (SelectedFreeLocationCounts == null)
                {
                    return string.Empty;
                }
                // For example "Main, Acme, Pallet (1.20×0.80×1.50 m)". When FormattedDetails is
                // empty, the text ends with ", ".
                return $"{SelectedFreeLocationCounts.WarehouseNameWithOwner}, {SelectedFreeLocationCounts.FormattedDetails}";
            }
        }

        /// <summary>
        /// The size is read from the paging options on every access rather than cached.
        /// </summary>
        public int PageSize => BaseClassAggregatedService.PagingOptions.Value.DefaultDataPageSize;
    }

    public class FreeLocationsRowModel
    {
        public string Barcode { get; set; }
        public string ZoneNameWithStorageTypeName { get; set; }

        public FreeLocationsRowModel(FreeLocationsModel model)
        {
            Barcode = model.Barcode;
            // Zone and storage type are joined with a comma for one display line.
            ZoneNameWithStorageTypeName = $"{model.ZoneName}, {model.ZoneStorageTypeName}";
        }
    }
}
