/*
 * Loads and shows the product lines of one dispatch package. PrepareViewModel stores the package
 * id from the navigation parameter, and InitializeView then fetches that package's products
 * through the authorized mobile API client. On success, the product list and the package totals
 * are replaced together on the UI thread. On failure, the error code is passed to the shared error
 * processing service and the screen keeps its current contents.
 */
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Controls.DispatchPackagesControlView.Models;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView;
using MvvmCross.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Controls.DispatchPackagesControlView
{
    public class DispatchPackageProductsViewModel : BaseViewModel<DispatchPackagesControlViewModel.DispatchPackageModel>
    {
        private Guid _dispatchPackageId;
        private decimal _totalPackageWeightKg;
        private string _weightUnitSymbol;

        public decimal TotalPackageWeightKg
        {
            get => _totalPackageWeightKg;
            set => SetProperty(ref _totalPackageWeightKg, value);
        }

        public string WeightUnitSymbol
        {
            get => _weightUnitSymbol;
            set => SetProperty(ref _weightUnitSymbol, value);
        }

        /// <summary>
        /// Formats the total with one decimal and the unit sent by the server, so 12.46 with kg
        /// gives 12.5 kg. This property has no change notification of its own, so it is raised by
        /// hand after loading.
        /// </summary>
        public string TotalWeightDisplayText => $"{TotalPackageWeightKg:F1} {WeightUnitSymbol}";

        public MvxObservableCollection<DispatchPackageProductModel> Products { get; set; } 
            = new MvxObservableCollection<DispatchPackageProductModel>();

        public DispatchPackageProductsViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
        {
        }

        protected override void PrepareViewModel(DispatchPackagesControlViewModel.DispatchPackageModel dispatchPackageModel)
        {
            // Only the id is kept from the passed package model. InitializeView relies on this
            // having run first, because the request below is built from this id.
            _dispatchPackageId = dispatchPackageModel.DispatchPackageId;
        }

        public override async Task InitializeView()
        {
            await GetAndShowAllDispatchPackageProducts();
        }

        private async Task GetAndShowAllDispatchPackageProducts()
        {
            var response = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
                .Execute(new GetAllDispatchPackageProductsRequest(_dispatchPackageId));

            if (!response.Success)
            {
                BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(response.ErrorCode);
                return;
            }

            // The collection and the properties are bound to the view, so they are changed on the
            // UI thread after the network call returns.
            await BaseClassAggregatedService.MainThreadSafeDispatcher.RunOnUIThreadAsync(() =>
            {
                // ReplaceWith swaps the whole list, so rows from an earlier load never remain.
                // Each response item is mapped to a row model, and ProductDisplayName becomes the
                // description.
                Products.ReplaceWith(response.ResponseData.DispatchPackageProducts.Select(p => new DispatchPackageProductModel
                {
                    DispatchPackageProductId = p.DispatchPackageProductId,
                    ProductId = p.ProductId,
                    ProductCode = p.ProductCode,
                    ProductBarcode = p.ProductBarcode,
                    ProductDescription = p.ProductDisplayName,
                    Quantity = p.Quantity,
                    TotalWeightKg = p.TotalWeightKg,
                    WeightUnitSymbol = p.WeightUnitSymbol
                }));

                TotalPackageWeightKg = response.ResponseData.TotalPackageWeightKg;
                WeightUnitSymbol = response.ResponseData.WeightUnitSymbol;
                RaisePropertyChanged(nameof(TotalWeightDisplayText));
                return Task.CompletedTask;
            });
        }
    }
}
