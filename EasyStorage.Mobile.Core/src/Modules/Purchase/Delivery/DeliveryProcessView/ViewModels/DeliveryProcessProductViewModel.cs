/*
 * Shows a delivery's products as list rows built from the parent delivery-process view model's
 * DeliveryProducts. Initialization loads two localized words, registers a watch on the parent's
 * list, and then publishes a messenger request for the products. Each time the parent's list
 * changes, the whole row collection is rebuilt and replaced. Each row carries colored name and
 * amount texts, a background color from comparing ordered and received quantities, and its own
 * command for a product detail dialog. Further commands open a storage view for a row, publish a
 * message carrying a row's product to an add view, and clear the parent's product filter.
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Command;
using EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.Models;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductsView.Services;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Input;

namespace EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.ViewModels
{
    public class DeliveryProcessProductViewModel : ChildBaseViewModel<DeliveryProcessViewModel>
    {
        private readonly IShowProductDetailsDialogViewService _showProductDetailsDialogViewService;

        /// <summary>
        /// Starts as an empty collection, so bindings read a non-null list before the first
        /// rebuild.
        /// </summary>
        private MvxObservableCollection<DeliveryProductListRowModel> _deliveryProducts = new();
        /// <summary>
        /// Localized words placed around the quantities in each row's amount text; the rebuild
        /// callback reads them, so they must be loaded before the watch is registered.
        /// </summary>
        private string _received;
        private string _from;

        private ICommand _showDeliveryProductStorageInfoCommand;

        private ICommand _selectProductAndGoToProductFormCommand;

        private ICommand _clearFilter;

        public DeliveryProcessProductViewModel(
            IBaseClassAggregatedService baseClassAggregatedService, IShowProductDetailsDialogViewService showProductDetailsDialogViewService) :
            base(baseClassAggregatedService)
        {
            _showProductDetailsDialogViewService = showProductDetailsDialogViewService;
        }

        /// <summary>
        /// The order matters: the words are loaded first, and the watch is registered before the
        /// request is published, so any change to the parent's list that follows the request
        /// reaches the rebuild callback.
        /// </summary>
        public override Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
        {
            _received = BaseClassAggregatedService.LocalizationService.GetString("delivery_process_add_amount_received");
            _from = BaseClassAggregatedService.LocalizationService.GetString("delivery_process_add_amount_received_from");

            WatchDeliveryProducts();
            RequestDeliveryProducts();

            BaseClassAggregatedService.KeyboardService.HideKeyboard();

            return Task.CompletedTask;
        }

        /// <summary>
        /// This is public, so it can be called again to ask for a fresh product list; the view
        /// model is passed as the message sender.
        /// </summary>
        public void RequestDeliveryProducts()
        {
            BaseClassAggregatedService.Messenger.Publish(new GetDeliveryProductsRequest(this));
        }

        private void WatchDeliveryProducts()
        {
            // The callback builds a new collection and assigns it, rather than editing the current
            // one. A null parent list yields an empty row list.
            WatchProperty(ParentViewModel, nameof(DeliveryProcessViewModel.DeliveryProducts), () =>
            {
                var deliveryProducts = new MvxObservableCollection<DeliveryProductListRowModel>();

                if (ParentViewModel.DeliveryProducts != null)
                {
                    // transform global model -> feature ViewModel
                    foreach (var deliveryProduct in ParentViewModel.DeliveryProducts)
                    {
                        // The amount text joins the received word, the received quantity, the from
                        // word, the ordered quantity and the localized unit name with spaces. For
                        // example, 3 received of 5 ordered gives "<received> 3 <from> 5 <unit>".
                        // Both the name and amount texts are colored using the special-handling
                        // flag.
                        deliveryProducts.Add(new DeliveryProductListRowModel
                        {
                            Id = deliveryProduct.ProductId,
                            DeliveryId = deliveryProduct.DeliveryId,
                            DisplayName = deliveryProduct.ProductDisplayName,
                            DisplayNameTextFormatted = BaseClassAggregatedService.ProductColorService.ColorProductText(deliveryProduct.ProductDisplayName, deliveryProduct.NeedsSpecialHandling),
                            Code = deliveryProduct.ProductCode,
                            NeedsSpecialHandling = deliveryProduct.NeedsSpecialHandling,
                            AmountTextFormatted = BaseClassAggregatedService.ProductColorService.ColorProductText($"{_received} {deliveryProduct.QuantityReceived} {_from} {deliveryProduct.QuantityOrdered} {BaseClassAggregatedService.LocalizationService.GetString(deliveryProduct.MeasurementUnitName)}", deliveryProduct.NeedsSpecialHandling),
                            BackgroundColor = GetBackgroundColor(deliveryProduct),
                            MeasurementUnitSymbol = BaseClassAggregatedService.LocalizationService.GetString(deliveryProduct.MeasurementUnitName),
                            DestinationZoneId = deliveryProduct.DestinationZoneId,
                            ProductInfoClick = new NonParallelCommandAsync(async () =>
                            {
                                // Each row's command captures its own deliveryProduct, because
                                // foreach declares a fresh variable per iteration. The dialog
                                // therefore opens for that row's product id.
                                await _showProductDetailsDialogViewService.Show(deliveryProduct.ProductId, BaseClassAggregatedService, false);
                            }),
                            TrackExpirationDate = deliveryProduct.TrackExpirationDate,
                            RequireExpirationDate = deliveryProduct.RequireExpirationDate,
                            TrackManufacturingDate = deliveryProduct.TrackManufacturingDate,
                            RequireManufacturingDate = deliveryProduct.RequireManufacturingDate,
                            TrackBatchNumber = deliveryProduct.TrackBatchNumber,
                            RequireBatchNumber = deliveryProduct.RequireBatchNumber,
                            TrackDeliveryNumber = deliveryProduct.TrackDeliveryNumber
                        });
                    }
                }

                // Assigning through the property setter raises the change notification, so the
                // view rebinds to the whole new list.
                DeliveryProducts = deliveryProducts;
            });
        }

        /// <summary>
        /// An exact match gives no background. With 5 ordered and 3 received, the "less" color is
        /// returned. With 5 ordered and 7 received, neither earlier check holds, so the "greater"
        /// color is returned.
        /// </summary>
        private Color GetBackgroundColor(DeliveryProductModel deliveryProduct)
        {
            if (deliveryProduct.QuantityOrdered == deliveryProduct.QuantityReceived)
            {
                return Color.Transparent;
            }

            if (deliveryProduct.QuantityOrdered > deliveryProduct.QuantityReceived)
            {
                return BaseClassAggregatedService.ColorService.GetColorByResourceId(BaseClassAggregatedService.ColorService.ControlQuantityTextColorLess);
            }

            return BaseClassAggregatedService.ColorService.GetColorByResourceId(BaseClassAggregatedService.ColorService.ControlQuantityTextColorGreater);
        }

        public MvxObservableCollection<DeliveryProductListRowModel> DeliveryProducts
        {
            get => _deliveryProducts;
            set => SetProperty(ref _deliveryProducts, value);
        }

        public ICommand ShowDeliveryProductStorageInfoCommand
        {
            get
            {
                // The command is created on first read and cached. It reads the parent's current
                // delivery when it executes, not when it is created.
                _showDeliveryProductStorageInfoCommand ??= new MvxAsyncCommand<DeliveryProductListRowModel>(async p =>
                {
                    // The tapped row and the parent's selected delivery are passed together as the
                    // navigation parameter of the storage view.
                    await ShowViewModel<DeliveryProcessProductStorageViewModel, ShowDeliveryProcessProductStorageModel>(new ShowDeliveryProcessProductStorageModel
                    {
                        DeliveryProduct = p,
                        SelectedDelivery = ParentViewModel.DeliveryProcessModel.Delivery,
                    });
                });

                return _showDeliveryProductStorageInfoCommand;
            }
        }

        public ICommand SelectProductAndGoToProductFormCommand
        {
            get
            {
                // The command is wrapped as async but does only synchronous work. It copies the
                // row's identity, special handling and tracking flags into the message model, then
                // returns a completed task.
                _selectProductAndGoToProductFormCommand ??= new MvxAsyncCommand<DeliveryProductListRowModel>(p =>
                {
                    BaseClassAggregatedService.Messenger.Publish(new GoToAddViewModelAndSetProduct(this, new()
                    {
                        Code = p.Code,
                        DisplayName = p.DisplayName,
                        Id = p.Id,
                        NeedsSpecialHandling = p.NeedsSpecialHandling,
                        TrackExpirationDate = p.TrackExpirationDate,
                        RequireExpirationDate = p.RequireExpirationDate,
                        TrackManufacturingDate = p.TrackManufacturingDate,
                        RequireManufacturingDate = p.RequireManufacturingDate,
                        TrackBatchNumber = p.TrackBatchNumber,
                        RequireBatchNumber = p.RequireBatchNumber,
                        TrackDeliveryNumber = p.TrackDeliveryNumber
                    }));

                    return Task.CompletedTask;
                });

                return _selectProductAndGoToProductFormCommand;
            }
        }

        public ICommand ClearFilter
        {
            get
            {
                // The filter is cleared by setting the parent's filter text to an empty string
                // rather than null.
                _clearFilter ??= new MvxCommand(() => 
                { 
                    ParentViewModel.ProductsListFilter = string.Empty; 
                });

                return _clearFilter;
            }
        }
    }
}
