/*
 * Runs the delivery process screen. PrepareViewModel stores the DeliveryProcessModel parameter,
 * and messenger subscriptions then react to close, product-refresh, container-refresh and
 * add-product messages. A product refresh is serialised by a static semaphore, fills
 * DeliveryProducts, and, when no filter is set, recomputes AllProductsAreReceived. A property
 * watch on DeliveryProducts recolours the delivery header, and a container refresh publishes its
 * result as DeliveryContainersFetched. Picking a product raises OnPagenumberSet for page 1, while
 * scrolling to a later page clears that product again. DisposeSubscriptions releases every
 * messenger token.
 */
using System.Drawing;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Models.EventArgs;
using EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.Models;
using MvvmCross.Plugin.Messenger;
using Serilog;
using EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView;
using EasyStorage.Common.Infrastructure.Api;
using MvvmCross.ViewModels;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.ViewModels;
using EasyStorage.Mobile.Core.Models.Product;

namespace EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.ViewModels
{
    public class DeliveryProcessViewModel : ParentBaseViewModel<DeliveryProcessModel>
    {
        private MvxSubscriptionToken _closeToken;
        private MvxSubscriptionToken _getDeliveryProductsRequest;
        private MvxSubscriptionToken _getDeliveryStoragesRequest;
        private MvxSubscriptionToken _goToAddViewModelAndSetProductCode;
        /// <summary>
        /// Static, so product fetches from every instance of this view model run one at a time, not
        /// only fetches from the same screen.
        /// </summary>
        private static readonly SemaphoreSlim FetchingDeliveryProductsLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Holds the most recent container list; it is null when the response carried no data.
        /// </summary>
        private List<GetDeliveryContainersResponse.DeliveryStorageModel> _deliveryStorages;
        private DeliveryProcessModel _deliveryProcessModel;
        private readonly Color _headerTextColorDefault = Color.White;
        /// <summary>
        /// Read once in the constructor; when the service returns null, GetValueOrDefault later
        /// yields the default Color.
        /// </summary>
        private readonly Color? _headerTextColorIfAnyProductNeedsSpecialHandling;

        public delegate void PageNumberSetEventHandler(object sender, PageNumberSetEventArgs args);

        public DeliveryProcessViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
        {
            _headerTextColorIfAnyProductNeedsSpecialHandling = BaseClassAggregatedService.ProductColorService.ProductSpecialHandlingColor;
        }

        /// <summary>
        /// Resets the header to the default colour, so it stays white until the watch on
        /// DeliveryProducts sees loaded products.
        /// </summary>
        protected override void PrepareViewModel(DeliveryProcessModel model)
        {
            DeliveryProcessModel = model;
            DeliveryProcessModel.Delivery.HeaderTextColor = _headerTextColorDefault;
        }

        public override void ConfigureSubscriptionsObsoleteInFuture(bool isAlreadyInitialized)
        {
            _closeToken = BaseClassAggregatedService.Messenger.Subscribe<CloseDeliveryProcess>((
                    async d => { await this.Close(); }
                ));

            _getDeliveryProductsRequest = BaseClassAggregatedService.Messenger.Subscribe<EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess.GetDeliveryProductsRequest>((
                    async g => { await this.GetDeliveryProducts(); }
                ));
            
            // The request uses the DeliveryId carried by the message, but the containers it
            // returns are stamped with the Id of the model's own delivery.
            _getDeliveryStoragesRequest = BaseClassAggregatedService.Messenger.Subscribe<EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess.GetDeliveryContainersRequest>((
                 async g => { await this.GetDeliveryContainers(g.DeliveryId); }
                ));
            
            _goToAddViewModelAndSetProductCode = BaseClassAggregatedService.Messenger.Subscribe<GoToAddViewModelAndSetProduct>((
                    (e) =>
                    {
                        // A message that arrives before a model has been prepared is ignored.
                        if (DeliveryProcessModel != null)
                        {
                            DeliveryProcessModel.SelectedProduct = e.Product;
                            ScrollToAddTabWhenProductPassedInViewModel();
                        }
                    }
                ));
        }


        /// <summary>
        /// Called from the add-product message and again in InitializeViewObsoleteInFuture, so a
        /// product set before the view was ready still moves the view to page 1.
        /// </summary>
        public void ScrollToAddTabWhenProductPassedInViewModel()
        {
            if (DeliveryProcessModel?.SelectedProduct != null)
            {
                OnPagenumberSet?.Invoke(this, new PageNumberSetEventArgs { Page = 1 });
            }
        }

        public async Task GetDeliveryProducts()
        {
            // Held across the whole request, so overlapping refreshes cannot interleave their
            // assignments to DeliveryProducts.
            await FetchingDeliveryProductsLock.WaitAsync();
            try
            {
                
                var apiClient = BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient();
                var deliveryId = DeliveryProcessModel.Delivery.Id;
                var productsListFilter = ProductsListFilter;
                var response = await apiClient
                    .Execute<GetDeliveryProductsResponse>(new EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView.GetDeliveryProductsRequest(deliveryId,
                        null,productsListFilter));

                // A failed call or a missing product list yields an empty collection rather than
                // null, so the loop below and the check in finally do not meet null.
                if (response.Success && response.ResponseData?.Products != null)
                {
                    DeliveryProducts = new MvxObservableCollection<DeliveryProductModel>(response.ResponseData.Products.Select(p =>
                    {
                        return new DeliveryProductModel
                        {
                            DeliveryId = DeliveryProcessModel.Delivery.Id,
                            ProductBarcode = p.ProductBarcode,
                            ProductName = p.ProductName,
                            ProductReference = p.ProductReference,
                            ProductPackageWithoutBarcode = p.ProductPackageWithoutBarcode,
                            ProductDisplayName = p.ProductDisplayName,
                            ProductCode = p.ProductCode,
                            ProductId = p.ProductId,
                            QuantityOrdered = p.QuantityOrdered,
                            QuantityReceived = p.QuantityReceived,
                            DestinationZoneId = p.DestinationZoneId,
                            MeasurementUnitName = p.MeasurementUnitName,
                            NeedsSpecialHandling = p.NeedsSpecialHandling,
                            Tags = p.Tags,
                            TrackExpirationDate = p.TrackExpirationDate,
                            RequireExpirationDate = p.RequireExpirationDate,
                            TrackManufacturingDate = p.TrackManufacturingDate,
                            RequireManufacturingDate = p.RequireManufacturingDate,
                            TrackBatchNumber = p.TrackBatchNumber,
                            RequireBatchNumber = p.RequireBatchNumber,
                            TrackDeliveryNumber = p.TrackDeliveryNumber,
                        };
                    }));
                }
                else
                {
                    DeliveryProducts = new MvxObservableCollection<DeliveryProductModel>();
                }

                // Stamps each product with the current delivery's Id.
                foreach (var product in _deliveryProducts)
                {
                    product.DeliveryId = DeliveryProcessModel.Delivery.Id;
                }
            }
            finally
            {
                // Skipped while a filter is set, because a filtered list may hide some products.
                // An unfiltered empty result makes All return true, so AllProductsAreReceived
                // becomes true. Since this runs in finally, an exception still releases the lock
                // and evaluates whatever DeliveryProducts held before the call.
                if (string.IsNullOrWhiteSpace(ProductsListFilter))
                {
                    AllProductsAreReceived = DeliveryProducts != null && DeliveryProducts.All(a => a.QuantityOrdered == a.QuantityReceived);
                }
                FetchingDeliveryProductsLock.Release();
            }
        }

        public async Task GetDeliveryContainers(Guid deliveryId)
        {
            var apiClient = BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient();
            var response = await apiClient
                .Execute<GetDeliveryContainersResponse>(new EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView.GetDeliveryContainersRequest(deliveryId));


            // Success is not checked here, so a failed or empty response leaves the list null.
            _deliveryStorages = response.ResponseData?.Containers;

            if (_deliveryStorages != null)
            {
                foreach (var deliveryStorage in _deliveryStorages)
                {
                    deliveryStorage.DeliveryId = DeliveryProcessModel.Delivery.Id;
                }
            }
            

            // Published even when the list is null, so subscribers must handle a null container
            // list.
            BaseClassAggregatedService.Messenger.Publish<DeliveryContainersFetched>(new DeliveryContainersFetched(this, _deliveryStorages));
        }

        /// <summary>
        /// The watch is registered on every call, but the auto-submit setting is read from tenant
        /// settings only on the first initialisation, so a later change made through the property
        /// is kept.
        /// </summary>
        public override Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
        {

            WatchDeliveryProducts();

            if(!isAlreadyInitialized)
                AutomaticallySubmitForm = BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.ProductSettings.AutomaticallySubmitForm;

            ScrollToAddTabWhenProductPassedInViewModel();

            return Task.CompletedTask;
        }

        private void WatchDeliveryProducts()
        {
            // Fires whenever DeliveryProducts is replaced. A non-empty list with at least one
            // special-handling product gets the special colour, and every other case, including an
            // empty list or null, gets white.
            WatchProperty(nameof(DeliveryProducts), () =>
            {
                if (DeliveryProducts?.Any() == true)
                {

                    if (DeliveryProducts.Any(dp => dp.NeedsSpecialHandling))
                    {
                        Parameter.Delivery.HeaderTextColor = _headerTextColorIfAnyProductNeedsSpecialHandling.GetValueOrDefault();
                    }
                    else
                    {
                        Parameter.Delivery.HeaderTextColor = _headerTextColorDefault;
                    }
                }
                else
                {
                    Parameter.Delivery.HeaderTextColor = _headerTextColorDefault;
                }

            });
        }

        /// <summary>
        /// Each token is disposed through DisposeIfNotNull, so this is harmless before
        /// ConfigureSubscriptionsObsoleteInFuture has run.
        /// </summary>
        public override void DisposeSubscriptions()
        {
            _getDeliveryProductsRequest.DisposeIfNotNull();
            _getDeliveryStoragesRequest.DisposeIfNotNull();
            _goToAddViewModelAndSetProductCode.DisposeIfNotNull();
            _closeToken.DisposeIfNotNull();
        }



        public DeliveryProcessModel DeliveryProcessModel
        {
            get => _deliveryProcessModel;
            set => SetProperty(ref _deliveryProcessModel, value);
        }

        public event PageNumberSetEventHandler OnPagenumberSet;


        /// <summary>
        /// Any page after the first clears the selected product, so returning to page 0 no longer
        /// triggers the jump to page 1.
        /// </summary>
        public void PageScrolled(int position)
        {
            if (position > 0 && DeliveryProcessModel != null)
            {
                //Remove the selected product if you moved away to the checkout page so it's not automatically filled after if you move on the add tab again.
                DeliveryProcessModel.SelectedProduct = null;
            }
        }

        private bool _automaticallySubmitForm;
        public bool AutomaticallySubmitForm
        {
            get => _automaticallySubmitForm;
            set => SetProperty(ref _automaticallySubmitForm, value);
        }

        private string _productsListFilter;
        /// <summary>
        /// Passed to the product request as its filter; while it is not blank, a refresh leaves
        /// AllProductsAreReceived unchanged.
        /// </summary>
        public string ProductsListFilter
        {
            get => _productsListFilter;
            set => SetProperty(ref _productsListFilter, value);
        }

        private MvxObservableCollection<DeliveryProductModel> _deliveryProducts;
        /// <summary>
        /// Always replaced as a whole collection, and each replacement raises the change that
        /// drives the header-colour watch.
        /// </summary>
        public MvxObservableCollection<DeliveryProductModel> DeliveryProducts
        {
            get => _deliveryProducts;
            set => SetProperty(ref _deliveryProducts, value);
        }

        private bool _allProductsAreReceived;
        /// <summary>
        /// True only after an unfiltered refresh in which every product's QuantityReceived equals
        /// its QuantityOrdered.
        /// </summary>
        public bool AllProductsAreReceived
        {
            get => _allProductsAreReceived;
            set => SetProperty(ref _allProductsAreReceived, value);
        }
    }
}
