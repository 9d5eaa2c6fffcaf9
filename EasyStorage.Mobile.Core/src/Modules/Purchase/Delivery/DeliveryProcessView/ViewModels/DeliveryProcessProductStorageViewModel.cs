/*
 * Shows one delivered product and the storages it was received into, and offers a command to
 * receive it again. PrepareViewModel stores the product and delivery from the navigation
 * parameter, and it must run before the other methods because they all read that product.
 * GetDeliveryProductStorage asks the mobile API for the received storages and replaces the list.
 * ReceiveProduct closes this view and then publishes GoToAddViewModelAndSetProduct with this
 * product's details.
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.FormattedText; 
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.Models;
using EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Serilog;
using EasyStorage.Mobile.Core.Models.Product;

namespace EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.ViewModels
{
    public class DeliveryProcessProductStorageViewModel : BaseViewModel<ShowDeliveryProcessProductStorageModel>
    {
        #region Properties

        /// <summary>
        /// The flag and its lock are static, so every instance shares them. While any instance is
        /// fetching, further calls return at once, without waiting and without refreshing the list.
        /// </summary>
        private static bool _fetchingDeliveryProductStorage = false;
        private static readonly object Lock = new object();

        private DeliveryProductListRowModel? _deliveryProduct;
        private DeliveryListView.Models.DeliveryListRowModel? _selectedDelivery;
        public DeliveryListView.Models.DeliveryListRowModel? SelectedDelivery
        {
            get { return _selectedDelivery; }
            set => SetProperty(ref _selectedDelivery, value);
        }

        private MvxObservableCollection<DeliveryProductStorageListRowModel> _deliveryProductStorageList = new MvxObservableCollection<DeliveryProductStorageListRowModel>();
        public MvxObservableCollection<DeliveryProductStorageListRowModel> DeliveryProductStorageList
        {
            get { return _deliveryProductStorageList; }
            set => SetProperty(ref _deliveryProductStorageList, value);
        }

        private ITextFormatted? _productTextFormatted;
        private ITextFormatted? _productAmountTextFormatted;

        public ITextFormatted? ProductTextFormatted
        {
            get { return _productTextFormatted; }
            set => SetProperty(ref _productTextFormatted, value);
        }

        public ITextFormatted? ProductAmountTextFormatted
        {
            get { return _productAmountTextFormatted; }
            set => SetProperty(ref _productAmountTextFormatted, value);
        }


        private ICommand? _receive;
        public ICommand Receive
        {
            get { return _receive ??= new MvxAsyncCommand(ReceiveProduct); }
        }
        #endregion

        public DeliveryProcessProductStorageViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
        {
        }

        /// <summary>
        /// Only the product's formatted name and amount are exposed; the product itself stays
        /// private for the fetch and receive calls.
        /// </summary>
        protected override void PrepareViewModel(ShowDeliveryProcessProductStorageModel param)
        {
            BaseClassAggregatedService.KeyboardService.HideKeyboard();

            SelectedDelivery = param.SelectedDelivery;

            _deliveryProduct = param.DeliveryProduct;
            ProductTextFormatted = _deliveryProduct.DisplayNameTextFormatted;
            ProductAmountTextFormatted = _deliveryProduct.AmountTextFormatted;
        }

        public async Task GetDeliveryProductStorage()
        {
            lock (Lock)
            {
                // Checking and setting the flag inside one lock lets a single caller through at a
                // time.
                if (_fetchingDeliveryProductStorage)
                {
                    return;
                }

                _fetchingDeliveryProductStorage = true;
            }

            // The storages are requested by the product's delivery id and product id; a missing
            // ResponseData yields null here.
            var productStorages = (await BaseClassAggregatedService.HttpApiClientFactory
                .GetMobileApiAuthorizedClient(null)
                .Execute(new GetReceivedProductStoragesRequest(_deliveryProduct.DeliveryId, _deliveryProduct.Id)))
                .ResponseData?.ProductStorages;

            lock (Lock)
            {
                // On null the current list stays as it is. Otherwise each storage becomes a row
                // with its barcode, received quantity and the product's unit symbol. The whole
                // collection is replaced, so the binding updates once.
                if (productStorages != null)
                {
                    DeliveryProductStorageList = new MvxObservableCollection<DeliveryProductStorageListRowModel>(productStorages.Select(d => new DeliveryProductStorageListRowModel
                    {
                        StorageBarcode = d.StorageBarcode,
                        QuantityReceived = d.QuantityReceived,
                        MeasurementUnitSymbol = _deliveryProduct.MeasurementUnitSymbol
                    }));
                }
            }
            // The flag is cleared only after the list is set, so the next call can fetch again.
            _fetchingDeliveryProductStorage = false;
        }

        public async Task ReceiveProduct()
        {
            // The message below goes out only after this view has finished closing.
            await Close();

            // The autocomplete item copies the product's code, display name, id and
            // special-handling flag from the stored product.
            BaseClassAggregatedService.Messenger.Publish(new GoToAddViewModelAndSetProduct(this, new ProductAutocompleteItemModel
            {
                Code = _deliveryProduct.Code,
                DisplayName = _deliveryProduct.DisplayName,
                Id = _deliveryProduct.Id,
                NeedsSpecialHandling = _deliveryProduct.NeedsSpecialHandling,
            }));
        }
    }
}
