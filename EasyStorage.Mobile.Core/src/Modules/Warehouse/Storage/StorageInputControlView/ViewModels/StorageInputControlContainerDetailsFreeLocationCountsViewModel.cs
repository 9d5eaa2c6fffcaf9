/*
 * Fetches free-location counts from the mobile API and exposes them as a bindable list of display
 * rows. It also forwards a tapped row to the parent details view model. InitializeView runs one
 * fetch. A busy flag, checked and set under a lock shared by every instance, makes a call return
 * at once while this instance already has a fetch in flight. FreeLocationCountsRowModel turns each
 * API model into display strings. Tapping a row goes through FreeLocationCountsSelectedCommand to
 * ParentViewModel.OnFreeLocationCountsSelected, which stores the selection that the free-locations
 * tab watches.
 */
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Storage.StorageView;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StorageInputControlView.ViewModels
{
    public class StorageInputControlContainerDetailsFreeLocationCountsViewModel : ChildBaseViewModel<StorageInputControlContainerDetailsViewModel>
    {
        #region ViewModel Properties

        private MvxObservableCollection<FreeLocationCountsRowModel> _freeLocationCounts = new MvxObservableCollection<FreeLocationCountsRowModel>();

        #endregion

        public StorageInputControlContainerDetailsFreeLocationCountsViewModel(IBaseClassAggregatedService baseClassAggregatedService)
            : base(baseClassAggregatedService)
        { }

        public override async Task InitializeView()
        {
            await GetFreeLocationCounts();
        }

        private static readonly object Lock = new object();
        private bool _fetchingFreeLocationCounts = false;

        public async Task GetFreeLocationCounts()
        {
            // Checking and setting the flag in one locked step keeps two concurrent callers from
            // both starting a request.
            lock (Lock)
            {
                if (_fetchingFreeLocationCounts)
                {
                    // The skipped call completes straight away and does not wait for the running
                    // request's result.
                    return;
                }

                _fetchingFreeLocationCounts = true;
            }

            try
            {
                var result = await BaseClassAggregatedService.HttpApiClientFactory
                    .GetMobileApiAuthorizedClient()
                    .Execute(new GetFreeLocationCountsRequest());

                // A failed response replaces the list with an empty one, so rows from an earlier
                // load are cleared. Assigning through the property raises the change notification
                // that rebinds the list.
                FreeLocationCounts = result.Success
                    ? new MvxObservableCollection<FreeLocationCountsRowModel>(
                        result.ResponseData.FreeLocationCounts.Select(model => new FreeLocationCountsRowModel(model)))
                    : new MvxObservableCollection<FreeLocationCountsRowModel>();
            }
            finally
            {
                // Clearing the flag in finally lets later calls fetch again even when the request
                // throws; the exception still propagates to the caller.
                lock (Lock)
                {
                    _fetchingFreeLocationCounts = false;
                }
            }
        }

        public MvxObservableCollection<FreeLocationCountsRowModel> FreeLocationCounts
        {
            get => _freeLocationCounts;
            set => SetProperty(ref _freeLocationCounts, value);
        }

        public ICommand FreeLocationCountsSelectedCommand
        {
            get
            {
                // Every read of this property builds a new command and stores it in the field.
                _freeLocationCountsSelectedCommand = new MvxCommand<FreeLocationCountsRowModel>(selectedRow =>
                                                     {
                                                         ParentViewModel.OnFreeLocationCountsSelected(selectedRow);
                                                     });

                return _freeLocationCountsSelectedCommand;
            }
        }

        private ICommand _freeLocationCountsSelectedCommand;
    }

    public class FreeLocationCountsRowModel
    {
        public Guid WarehouseId { get; set; }
        public string WarehouseNameWithOwner { get; set; }
        public Guid OwnerId { get; set; }
        public int LocationTypeId { get; set; }
        public string FormattedDetails { get; set; }
        public string FormattedFreeLocationCounts { get; set; }

        public FreeLocationCountsRowModel(FreeLocationCountsModel model)
        {
            WarehouseId = model.WarehouseId;
            // Warehouse and owner are joined with a comma, e.g. "Main, Acme".
            WarehouseNameWithOwner = $"{model.WarehouseName}, {model.OwnerName}";
            OwnerId = model.OwnerId;
            LocationTypeId = model.LocationTypeId;
            FormattedDetails = FormatDimensions(
                model.LocationTypeName,
                model.LocationTypeWidth,
                model.LocationTypeHeight,
                model.LocationTypeDepth,
                model.LocationTypeSizeSymbol
            );
            // "N0" uses the current culture's group separator and no decimals, e.g. 12345 becomes
            // "12,345" in an English culture.
            FormattedFreeLocationCounts = model.FreeLocationCount.ToString("N0");
        }

        private string FormatDimensions(string typeName, decimal? width, decimal? height, decimal? depth, string sizeSymbol)
        {
            // With "Pallet", 1.2, 0.8, 1.5 and "m" the result is "Pallet (1.20×0.80×1.50 m)". If
            // any dimension or the symbol is missing, only "Pallet" is returned. An empty type
            // name yields an empty string.
            if (string.IsNullOrEmpty(typeName))
            {
                return string.Empty;
            }
            if (!width.HasValue || !height.HasValue || !depth.HasValue || string.IsNullOrEmpty(sizeSymbol))
            {
                return typeName;
            }

            return $"{typeName} ({width.Value:0.00}×{height.Value:0.00}×{depth.Value:0.00} {sizeSymbol})";
        }
    }
}
