/*
 * A form view model that converts an amount of one product in a source storage into an amount of
 * another product in a destination storage. Any property change re-runs six checks (both storages,
 * both products, both amounts) into IsFormValid. ConvertHandler acts only when IsFormValid is true
 * and refuses conversion to the same product or across warehouses. It then sends one
 * ConvertProductRequest and, on success, resets the view on the UI thread. Changing the source
 * storage should be followed by SetAllowedSourceProductIdsIfSourceStorageChanged, which loads the
 * ids of products held there.
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Command;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Models.Storage;
using EasyStorage.Web.Client.Api.Mobile;
using EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ConvertProductView;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace EasyStorage.Mobile.Core.Modules.Stock.Products.ConvertProductView.ViewModels
{
    public class ConvertProductViewModel : BaseViewModel
    {
        private bool _isFormValid;
        private ProductAutocompleteItemModel _sourceProduct;
        private int? _sourceAmount;
        private ProductAutocompleteItemModel _destinationProduct;
        private int? _destinationAmount;
        private StorageFullModel _sourceStorage;
        private StorageFullModel _destinationStorage;
        private List<Guid> _allowedSourceProductsIds;
        private ICommand _cancel;
        private ICommand _convert;

        public ConvertProductViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
        {

        }

        /// <summary>
        /// Both amounts start at 1, so they already pass the amount checks. The form then becomes
        /// valid as soon as both storages and both products are picked.
        /// </summary>
        public void InitModel()
        {
            SourceAmount = 1;
            DestinationAmount = 1;
        }

        #region Команды

        public async Task CancelHandler()
        {
            BaseClassAggregatedService.KeyboardService.HideKeyboard();
            await Close();
        }

        /// <summary>
        /// Returns true only when all six checks pass, stopping at the first failure. This value is
        /// what enables ConvertHandler.
        /// </summary>
        private bool ValidateIfConvertIsPossible()
        {
            return IsSourceStorageValid()
                   &&
                   IsSourceProductValid()
                   &&
                   IsSourceAmountValid()
                   &&
                   IsDestinationStorageValid()
                   &&
                   IsDestinationProductValid()
                   &&
                   IsDestinationAmountValid();
        }

        private bool IsDestinationAmountValid()
        {
            // A null amount counts as 0, so an empty field, 0 or a negative number all fail. Only
            // 1 and above pass.
            return DestinationAmount.GetValueOrDefault() > 0;
        }

        private bool IsSourceAmountValid()
        {
            return SourceAmount.GetValueOrDefault() > 0;
        }

        private bool IsDestinationProductValid()
        {
            return DestinationProduct != null;
        }

        private bool IsSourceProductValid()
        {
            return SourceProduct != null;
        }

        private bool IsSourceStorageValid()
        {
            return SourceStorage != null;
        }

        private bool IsDestinationStorageValid()
        {
            return DestinationStorage != null;
        }

        /// <summary>
        /// The keyboard is hidden even when the form is invalid and nothing else happens.
        /// </summary>
        public async Task ConvertHandler()
        {
            BaseClassAggregatedService.KeyboardService.HideKeyboard();

            if (IsFormValid)
            {
                // Guards run in order and each returns without sending a request. Choosing the
                // same product on both sides stops here, even if the storages differ.
                if (SourceProduct.Id == DestinationProduct.Id)
                {
                    BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("convert_product_converting_to_same_product_is_not_possible"));
                    return;
                }

                // Conversion is limited to one warehouse. Two storages with different WarehouseId
                // values are rejected, however their containers, locations or owners compare.
                if (SourceStorage.WarehouseId != DestinationStorage.WarehouseId)
                {
                    BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("convert_product_between_different_warehouses_is_not_possible"));
                    return;
                }

                // Each side is described by its product, the container, location and owner of its
                // storage, and its amount. IsFormValid has already ruled out null amounts, so
                // GetValueOrDefault returns the entered value.
                var sourceProductInfo = new ConvertProductRequest.ConvertProductInfo(
                    SourceProduct.Id,
                    SourceStorage.ContainerId,
                    SourceStorage.LocationId,
                    SourceStorage.OwnerId,
                    SourceAmount.GetValueOrDefault()
                );

                var destinationProductInfo = new ConvertProductRequest.ConvertProductInfo(
                    DestinationProduct.Id,
                    DestinationStorage.ContainerId,
                    DestinationStorage.LocationId,
                    DestinationStorage.OwnerId,
                    DestinationAmount.GetValueOrDefault()
                );

                var result = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new ConvertProductRequest(sourceProductInfo, destinationProductInfo));

                if (result.Success)
                {
                    // InitView is invoked on the UI thread because this code runs after an await.
                    // The success notice is shown only after that reset completes.
                    await ServiceLocator.MainThreadSafeDispatcher.RunOnUIThreadAsync(() =>
                    {
                        InitView?.Invoke();

                        return Task.CompletedTask;
                    });

                    BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("convert_product_converted"));
                }
                else
                {
                    // On failure the form keeps its values, so the user can correct them and
                    // retry.
                    BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(result.ErrorCode);
                }
            }
        }

        /// <summary>
        /// Does nothing while no source storage is chosen. A failed request leaves the previous
        /// list of allowed ids in place.
        /// </summary>
        public async Task SetAllowedSourceProductIdsIfSourceStorageChanged()
        {
            if (SourceStorage != null)
            {
                var result = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new GetProductsInStorageRequest(SourceStorage.Id));

                if (result.Success)
                {
                    var productsInStorage = result.ResponseData.ProductsInStorage;

                    await ServiceLocator.MainThreadSafeDispatcher.RunOnUIThreadAsync(() =>
                    {
                        // Only the product ids are kept from the response. The property is
                        // assigned on the UI thread because bound views observe it.
                        AllowedSourceProductsIds = productsInStorage.Select(p => p.Id).ToList();

                        return Task.CompletedTask;
                    });
                }
                else
                {
                    BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(result.ErrorCode);
                }
            }
        }

        #endregion

        #region Обработчики событий

        /// <summary>
        /// Every property-change notification received here recomputes IsFormValid from the current
        /// field values, whatever property changed.
        /// </summary>
        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsFormValid = ValidateIfConvertIsPossible();
        }

        #endregion

        #region Свойства

        public bool IsFormValid
        {
            get => _isFormValid;
            set => SetProperty(ref _isFormValid, value);
        }

        public ProductAutocompleteItemModel SourceProduct
        {
            get => _sourceProduct;
            set => SetProperty(ref _sourceProduct, value);
        }

        public int? SourceAmount
        {
            get => _sourceAmount;
            set => SetProperty(ref _sourceAmount, value);
        }

        public ProductAutocompleteItemModel DestinationProduct
        {
            get => _destinationProduct;
            set => SetProperty(ref _destinationProduct, value);
        }

        public int? DestinationAmount
        {
            get => _destinationAmount;
            set => SetProperty(ref _destinationAmount, value);
        }

        public StorageFullModel SourceStorage
        {
            get => _sourceStorage;
            set => SetProperty(ref _sourceStorage, value);
        }

        public StorageFullModel DestinationStorage
        {
            get => _destinationStorage;
            set => SetProperty(ref _destinationStorage, value);
        }

        /// <summary>
        /// Ids of products present in the current source storage. It stays null until the first
        /// successful load.
        /// </summary>
        public List<Guid> AllowedSourceProductsIds
        {
            get => _allowedSourceProductsIds;
            set => SetProperty(ref _allowedSourceProductsIds, value);
        }

        #endregion

        #region ICommand

        public ICommand Cancel
        {
            get
            {
                // A new NonParallelCommandAsync is built each time the property is read.
                _cancel = new NonParallelCommandAsync(CancelHandler);
                return _cancel;
            }
        }

        public ICommand Convert
        {
            get
            {
                _convert = new NonParallelCommandAsync(async () => { await ConvertHandler(); });
                return _convert;
            }
        }

        #endregion
    }
}
