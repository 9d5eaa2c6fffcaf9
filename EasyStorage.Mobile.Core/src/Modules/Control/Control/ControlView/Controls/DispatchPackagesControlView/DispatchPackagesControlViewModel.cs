/*
 * Tracks which dispatch package is current for a sale or multi-pick, and lets staff switch to a
 * related package or create a new one. Setting PackageMetadata starts the flow: the property
 * change handler requests the default package for that sale and multi-pick and stores it as
 * PackageModel. Every server command sends the same two ids. Each one replaces PackageModel as a
 * whole, so bindings see one property change per switch. Showing product details is handed to a
 * callback that the view supplies.
 */
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Controls.DispatchPackagesControlView
{
    public class DispatchPackagesControlViewModel : BaseViewModel
    {
        private DispatchPackageMetadata _packageMetadata;
        private DispatchPackageModel _packageModel;

        private IMvxAsyncCommand _dispatchPackageNumberClicked;
        private IMvxAsyncCommand _dispatchPackageInfoClicked;
        private IMvxAsyncCommand _addPackageCommand;
        private IMvxAsyncCommand _printCommand;

        public DispatchPackageMetadata PackageMetadata
        {
            get => _packageMetadata;
            set => SetProperty(ref _packageMetadata, value);
        }

        public DispatchPackageModel PackageModel
        {
            get => _packageModel;
            set => SetProperty(ref _packageModel, value);
        }

        /// <summary>
        /// Must be set before DispatchPackageInfoClicked runs. The command invokes it directly, so
        /// a null value throws there.
        /// </summary>
        public Func<Task> ShowAllDispatchPackageProductsAction { get; set; }

        /// <summary>
        /// Each command is created on its first read and reused after that.
        /// </summary>
        public IMvxAsyncCommand DispatchPackageNumberClicked => _dispatchPackageNumberClicked
            ?? (_dispatchPackageNumberClicked = new MvxAsyncCommand(ShowAllDispatchPackages));

        public IMvxAsyncCommand DispatchPackageInfoClicked => _dispatchPackageInfoClicked
            ?? (_dispatchPackageInfoClicked = new MvxAsyncCommand(ShowAllDispatchPackageProducts));

        public IMvxAsyncCommand AddPackageCommand => _addPackageCommand
            ?? (_addPackageCommand = new MvxAsyncCommand(AddDispatchPackage));

        public IMvxAsyncCommand PrintCommand => _printCommand
            ?? (_printCommand = new MvxAsyncCommand(Print));

        public DispatchPackagesControlViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
        {
        }

        /// <summary>
        /// Runs for every property change of this view model, but only a non-null PackageMetadata
        /// triggers loading. Changes to PackageModel also pass through here and are ignored.
        /// Because the handler is async void, whoever sets the property does not wait for the load
        /// to finish.
        /// </summary>
        protected override async void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == nameof(PackageMetadata) && PackageMetadata != null)
            {
                await Init();
            }
        }

        private async Task Init()
        {
            await GetDefaultDispatchPackage();
        }

        /// <summary>
        /// On failure, PackageModel keeps its previous value, which is null until some load
        /// succeeds.
        /// </summary>
        private async Task GetDefaultDispatchPackage()
        {
            var response = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
                        .Execute(new GetDefaultDispatchPackageRequest(PackageMetadata.SaleId, PackageMetadata.MultiPickId));

            if (!response.Success)
            {
                BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(response.ErrorCode);
                return;
            }

            PackageModel = new DispatchPackageModel
            {
                DispatchPackageId = response.ResponseData.DispatchPackageId,
                DispatchPackageNumber = response.ResponseData.DispatchPackageNumber,
                TotalWeight = response.ResponseData.TotalWeight
            };
        }

        private async Task ShowAllDispatchPackages()
        {
            var response = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
                        .Execute(new GetAllRelatedDispatchPackagesRequest(PackageMetadata.SaleId, PackageMetadata.MultiPickId));

            if (!response.Success)
            {
                BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(response.ErrorCode);
                return;
            }

            // The label is read once and reused in every row, so a row reads like "P-2 Weight: 4.5
            // kg" when the localized text is Weight.
            var weightTextLocalized = BaseClassAggregatedService.LocalizationService.GetString("global_weight");

            var packageDisplayItems = response.ResponseData.RelatedDispatchPackages
            .Select(p => $"{p.DispatchPackageNumber} {weightTextLocalized}: {p.TotalWeightKg} {p.WeightUnitSymbol}")
            .ToList();

            using var dialog = await BaseClassAggregatedService.DialogService
                .CreateDialogWithSingleSelectCancel("ControlRelatedDispatchPackagesListDialog", packageDisplayItems,
                    (d, s) =>
                    {
                        // The dialog hands back the chosen text, so its index is found by matching
                        // it against the list, which is built in the same order as
                        // RelatedDispatchPackages. If two rows read the same, the first one is
                        // chosen.
                        var selectIndex = packageDisplayItems.IndexOf(s);
                        var selectedPackage = response.ResponseData.RelatedDispatchPackages[selectIndex];
                        PackageModel = new DispatchPackageModel
                        {
                            DispatchPackageId = selectedPackage.DispatchPackageId,
                            DispatchPackageNumber = selectedPackage.DispatchPackageNumber,
                            TotalWeight = selectedPackage.TotalWeightKg
                        };
                        return Task.CompletedTask;
                    },
                    d => Task.CompletedTask,
                    new()
                    {
                        Title = BaseClassAggregatedService.LocalizationService.GetString("control_related_dispatch_package_change_dialog_title")
                    });

            // Show yields a task that holds another task. Awaiting both waits until the dialog is
            // closed, and only then does the using declaration dispose the dialog.
            await await dialog.Show();
        }

        private Task ShowAllDispatchPackageProducts()
        {
            return ShowAllDispatchPackageProductsAction();
        }

        private Task Print()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The server creates the package and returns it, and it becomes current at once. The
        /// related list is requested anew each time it is opened, so the new package appears there
        /// too.
        /// </summary>
        private async Task AddDispatchPackage()
        {
            var response = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
                        .Execute(new AddDispatchPackageRequest(PackageMetadata.SaleId, PackageMetadata.MultiPickId));

            if (!response.Success)
            {
                BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(response.ErrorCode);
                return;
            }

            PackageModel = new DispatchPackageModel
            {
                DispatchPackageId = response.ResponseData.DispatchPackageId,
                DispatchPackageNumber = response.ResponseData.DispatchPackageNumber,
                TotalWeight = response.ResponseData.TotalWeight
            };
        }

        /// <summary>
        /// Identifies the sale and multi-pick whose packages are shown. Either id may be null, and
        /// both are passed unchanged to every request.
        /// </summary>
        public class DispatchPackageMetadata : MvxViewModel
        {
            public Guid? SaleId { get; set; }

            public Guid? MultiPickId { get; set; }
        }

        /// <summary>
        /// Only TotalWeight raises change notifications. The id and number are set once in the
        /// object initializer and replaced by swapping the whole model.
        /// </summary>
        public class DispatchPackageModel : MvxViewModel
        {
            private decimal _totalWeight;

            public Guid DispatchPackageId { get; set; }

            public string DispatchPackageNumber { get; set; }

            public decimal TotalWeight
            {
                get => _totalWeight;
                set
                {
                    if (SetProperty(ref _totalWeight, value))
                    {
                        // The display text is computed, so it must be raised whenever the weight
                        // really changes. SetProperty returns false for an equal value, and then
                        // nothing is raised.
                        RaisePropertyChanged(nameof(TotalWeightDisplayText));
                    }
                }
            }

            /// <summary>
            /// Rounds to one decimal and always adds kg, so 3.46 becomes 3.5 kg.
            /// </summary>
            public string TotalWeightDisplayText => $"{Math.Round(TotalWeight, 1)} kg";
        }
    }
}
