/*
 * Turns text that is typed or scanned into a selected product for a product-entry control. It
 * checks, in this order, whether the text matches the already selected item, whether it matches a
 * local cache, and otherwise sends an autocomplete request to the server. The Product,
 * SelectedProductSearchItem and ProductText setters feed one another, so setting one can set the
 * others. The Product setter also sets the validity flags, the wrong-product text, the text colour
 * and the info icon. Server searches run off the UI thread, replace a shared cancellation token
 * source so that only the latest search applies its result, and change bound collections through
 * the UI dispatcher. Owners are loaded when the view initializes, InitModel resets the product
 * unless it is remembered, and OwnerId filters the search.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Models.Shared;
using EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ProductAutocompleteControlView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Shared.Shared;

namespace EasyStorage.Mobile.Core.Modules.Stock.Products.ProductAutocompleteControlView.ViewModels
{
    public class ProductAutocompleteInputViewModel : BaseViewModel<ProductAutocompleteInputParameter>
    {
        /// <summary>
        /// Negative on purpose: DateTime.Now.AddMilliseconds(-10) is the moment 10 ms ago, so
        /// LogMultipleScansTooFast warns when the last product was set later than that moment.
        /// </summary>
        private const double MultipleScansTooFastTimeWindow = -10d;
        /// <summary>
        /// Cancelled and replaced on every server search, so a search still running under an older
        /// token drops its result instead of overwriting newer state.
        /// </summary>
        private CancellationTokenSource _getProductSearchItemsToken = new CancellationTokenSource();
        /// <summary>
        /// Read once in the constructor; when it is null, products that need special handling keep
        /// the default text colour.
        /// </summary>
        private readonly Color? _productNeedsSpecialHandlingTextColor;
        private MvxObservableCollection<ProductAutocompleteItemModel> _productSearchItems = new MvxObservableCollection<ProductAutocompleteItemModel>();
        private ProductAutocompleteItemModel _selectedProductSearchItem;
        private string _currentProductSearchItemText;
        private ProductAutocompleteItemModel _product;
        private string _displayName;
        private readonly Color _productTextColorDefault = Color.White;
        private Color _productTextColor;
        private string _productText;
        private string _wrongProduct;
        private bool? _productValid;
        /// <summary>
        /// Optional local lookup; when set and matched, GetProductFromCache answers the text and no
        /// request is sent.
        /// </summary>
        private MvxObservableCollection<ProductAutocompleteItemModel> _productsCache;
        /// <summary>
        /// Null accepts any product; otherwise the Product setter rejects values whose Id is not in
        /// the list.
        /// </summary>
        private List<Guid> _allowedProductsIds;
        /// <summary>
        /// Starts with the shared EmptyOwner so bindings have an item before SetOwnersSelectList
        /// replaces the list with server owners.
        /// </summary>
        private List<OwnerModel> _owners = new List<OwnerModel>() { EmptyOwner };
        /// <summary>
        /// Sentinel compared by reference in the OwnerId setter to mean that no real owner has been
        /// chosen yet.
        /// </summary>
        private static readonly OwnerModel EmptyOwner = new OwnerModel();
        private OwnerModel _selectedOwner = EmptyOwner;
        private Guid _ownerId;
        private bool _isProductDetailsBelowControlVisible;
        private bool _isOwnersSelectListVisible;
        private bool _textEditDisabled;
        private bool _autoCompleteDisabled;
        private bool _submitOnlyOnEnterMode;
        private ICommand _clearProductInformation;
        private bool _isInfoIconVisible;
        private ICommand _productInfoClick;
        private ICommand _toggleRememberSelectedItem;
        private bool _rememberSelectedItem;
        /// <summary>
        /// Barcode and time of the last non-null product stored by the Product setter; only
        /// LogMultipleScansTooFast reads them.
        /// </summary>
        private string _lastProductBarcode;
        private DateTime _lastProductSetTime;
        private bool _includeProductQuantity;

        /// <summary>
        /// Starts with the default white text colour and caches the special-handling colour used by
        /// the Product setter.
        /// </summary>
        public ProductAutocompleteInputViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
        {
            ProductTextColor = _productTextColorDefault;
            _productNeedsSpecialHandlingTextColor = BaseClassAggregatedService.ProductColorService.ProductSpecialHandlingColor;
        }

        /// <summary>
        /// Owners are loaded before base initialization runs.
        /// </summary>
        public override Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
        {
            SetOwnersSelectList();
            return base.InitializeViewObsoleteInFuture(isAlreadyInitialized);
        }

        /// <summary>
        /// Entry point for text changes. Text equal to the current product's display name is
        /// ignored, so showing the selected name in the box does not start a new search. Null text,
        /// text shorter than two characters, or disabled autocomplete clear the suggestions
        /// instead: "a" clears them, while "ab" goes on to the lookups.
        /// </summary>
        public async Task GetAndSetProductSearchItems(string productText, bool exactMatch)
        {
            if (!string.IsNullOrWhiteSpace(productText))
            {
                if (productText == Product?.DisplayName)
                {
                    return;
                }
            }

            if (productText == null || (productText.Length < 2) || AutoCompleteDisabled)
            {
                // Replaces the list only when it is null or non-empty, which avoids a
                // property-change notification when it is already empty.
                if (ProductSearchItems == null || ProductSearchItems.Any())
                {
                    await BaseClassAggregatedService.MainThreadSafeDispatcher.RunOnUIThreadAsync(() =>
                    {
                        ProductSearchItems = new MvxObservableCollection<ProductAutocompleteItemModel>();
                        return Task.CompletedTask;
                    });
                }
            }
            else
            {
                // Cancelling first makes any earlier search still running discard its result once
                // it checks its token.
                _getProductSearchItemsToken.Cancel();
                _getProductSearchItemsToken = new CancellationTokenSource();
                var cancellationTokenForSingleThread = _getProductSearchItemsToken.Token;

                // When the text matches an enabled field of the selected item, Product is set to
                // that item again and no search is made.
                if (IsProductBeingSearchedAlreadySelectedProduct(productText))
                {
                    LogMultipleScansTooFast(SelectedProductSearchItem?.Barcode, $"IsProductBeingSearchedAlreadySelectedProduct, {productText}");
                    Product = SelectedProductSearchItem;
                    return;
                }

                // A cache hit goes through SelectedProductSearchItem, whose setter sets Product
                // when the ids differ.
                var productFromCache = GetProductFromCache(productText);
                if (productFromCache != null)
                {
                    SelectedProductSearchItem = productFromCache;
                    return;
                }

                // Not awaited; this method returns before any server result arrives.
                SearchProducts(cancellationTokenForSingleThread, productText, exactMatch);
            }
        }

        /// <summary>
        /// Runs on the thread pool with the token captured when the search started. The token is
        /// checked before the request and again after it, so a superseded search never touches the
        /// bound state.
        /// </summary>
        private void SearchProducts(CancellationToken cancellationTokenForSingleThread, string productText, bool exactMatch)
        {
            Task.Run(async () =>
            {
                // Skips the request when a newer search was already started.
                if (cancellationTokenForSingleThread.IsCancellationRequested)
                {
                    return;
                }

                // Suggestions are emptied on the UI thread before the request, so stale matches
                // are not shown while it runs.
                await BaseClassAggregatedService.MainThreadSafeDispatcher.RunOnUIThreadAsync(() =>
                {
                    ProductSearchItems = new MvxObservableCollection<ProductAutocompleteItemModel>();
                    return Task.CompletedTask;
                });

                if (ProductSearchItems.Any(ps => ps.DisplayName == productText))
                {
                    return;
                }

                // Asks for at most 10 matches for the current OwnerId, passing exactMatch and
                // IncludeProductQuantity through.
                var result = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
                    .Execute(new GetProductsSearchForAutocompleteRequest(productText, OwnerId, take: 10, exactMatch, IncludeProductQuantity));

                var enteredCode = productText;

                // The response is discarded if a newer search began while this request was in
                // flight.
                if (cancellationTokenForSingleThread.IsCancellationRequested)
                {
                    return;
                }

                await BaseClassAggregatedService.MainThreadSafeDispatcher.RunOnUIThreadAsync(() =>
                {
                    // Exceptions from mapping or from the setters this triggers are logged here,
                    // so the dispatcher delegate still completes.
                    try
                    {
                        // A failed response or a missing product list leaves every property
                        // unchanged.
                        if (result.Success)
                        {
                            if (result.ResponseData?.Products != null)
                            {
                                var products = result.ResponseData.Products;

                                var productsList = products.Select(s =>
                                    new ProductAutocompleteItemModel
                                    {
                                        Id = s.Id,
                                        Barcode = s.Barcode,
                                        Code = s.Code,
                                        DisplayName = s.DisplayName,
                                        DisplayNameTextFormatted = BaseClassAggregatedService.ProductColorService.ColorProductText(s.DisplayName, s.NeedsSpecialHandling),
                                        NeedsSpecialHandling = s.NeedsSpecialHandling,
                                        Quantity = IncludeProductQuantity ? s.Quantity : 1,
                                        TrackExpirationDate = s.TrackExpirationDate,
                                        RequireExpirationDate = s.RequireExpirationDate,
                                        TrackManufacturingDate = s.TrackManufacturingDate,
                                        RequireManufacturingDate = s.RequireManufacturingDate,
                                        TrackBatchNumber = s.TrackBatchNumber,
                                        RequireBatchNumber = s.RequireBatchNumber,
                                        TrackDeliveryNumber = s.TrackDeliveryNumber
                                    }).ToList();

                                // Flags are reset before the match count decides them again.
                                WrongProduct = null;
                                ProductValid = null;

                                // With several matches the list is shown for the user to pick
                                // from. The only exception is when exactly one id is allowed: the
                                // item with that id whose Code equals the text, trimmed and
                                // ignoring case, is selected. For example, with allowed [X] and
                                // text "ab1", X with code "AB1 " is chosen. With no such item,
                                // null is assigned, which clears a current Product.
                                if (productsList.Count > 1)
                                {
                                    var searchResults = new MvxObservableCollection<ProductAutocompleteItemModel>();
                                    foreach (var searchResult in productsList)
                                    {
                                        searchResults.Add(searchResult);
                                    }

                                    ProductSearchItems = searchResults;

                                    if (AllowedProductsIds != null && AllowedProductsIds.Count == 1)
                                    {
                                        SelectedProductSearchItem = productsList.FirstOrDefault(p => p.Id == AllowedProductsIds.First() && p.Code?.Trim().ToLower() == productText?.Trim().ToLower());
                                    }
                                }
                                else
                                {
                                    // One match is selected at once. No match moves the entered
                                    // text to WrongProduct, marks it invalid and clears the text.
                                    // If a product was set, clearing the text also runs the
                                    // Product setter with null through the ProductText setter.
                                    if (productsList.Count == 1)
                                    {
                                        SelectedProductSearchItem = productsList.FirstOrDefault();
                                    }
                                    else if (!products.Any())
                                    {
                                        WrongProduct = ProductText;
                                        ProductValid = false;
                                        ProductText = null;
                                    }

                                    // Passes the text that was searched, not the current
                                    // ProductText, which may have changed or been cleared above.
                                    ProductSearchItems = new MvxObservableCollection<ProductAutocompleteItemModel>();
                                    MakeAdditionalSearch(enteredCode);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        BaseClassAggregatedService.LoggerService
                            .CreateEvent($"Error during selecting product in autocomplete")
                            .AddException(ex)
                            .LogError();
                    }

                    return Task.CompletedTask;
                });
            }, cancellationTokenForSingleThread).LogExceptionIfAny(ServiceLocator.LoggerServiceFactory);
        }

        /// <summary>
        /// Extension point for derived classes; the base does nothing. It is called only when the
        /// search returns zero or one product.
        /// </summary>
        protected virtual void MakeAdditionalSearch(string enteredCode)
        {
        }

        /// <summary>
        /// True when the text equals, ignoring case, the selected item's barcode, code, name or
        /// reference, and the tenant setting for that field is on. Returns false when nothing is
        /// selected.
        /// </summary>
        private bool IsProductBeingSearchedAlreadySelectedProduct(string productText)
        {
            var productSettings = BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.ProductSettings;
            if (SelectedProductSearchItem != null)
            {
                if ((SelectedProductSearchItem.Barcode?.Equals(productText, StringComparison.OrdinalIgnoreCase) ?? false) && productSettings.ProductAutocompleteTextSearchByBarcode)
                {
                    return true;
                }

                if ((SelectedProductSearchItem.Code?.Equals(productText, StringComparison.OrdinalIgnoreCase) ?? false) && productSettings.ProductAutocompleteTextSearchBySku)
                {
                    return true;
                }

                if ((SelectedProductSearchItem.Name?.Equals(productText, StringComparison.OrdinalIgnoreCase) ?? false) && productSettings.ProductAutocompleteTextSearchByName)
                {
                    return true;
                }

                if ((SelectedProductSearchItem.Reference?.Equals(productText, StringComparison.OrdinalIgnoreCase) ?? false) && productSettings.ProductAutocompleteTextSearchByReference)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Fields are tried in the order barcode, SKU code, name, reference, and the first enabled
        /// field with a match wins. For example, with text "sku-1", barcode search on but no
        /// barcode match, and SKU search on, an item with code "SKU-1" is returned. Returns null
        /// when the cache is unset or nothing matches.
        /// </summary>
        private ProductAutocompleteItemModel GetProductFromCache(string productText)
        {
            if (ProductsCache == null)
            {
                return null;
            }

            var productSettings = BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.ProductSettings;

            if (productSettings.ProductAutocompleteTextSearchByBarcode)
            {
                var productByBarcode = ProductsCache.FirstOrDefault(p => p.Barcode?.Equals(productText, StringComparison.OrdinalIgnoreCase) ?? false);
                if (productByBarcode != null)
                {
                    return productByBarcode;
                }
            }

            if (productSettings.ProductAutocompleteTextSearchBySku)
            {
                var productByCode = ProductsCache.FirstOrDefault(p => p.Code?.Equals(productText, StringComparison.OrdinalIgnoreCase) ?? false);
                if (productByCode != null)
                {
                    return productByCode;
                }
            }

            if (productSettings.ProductAutocompleteTextSearchByName)
            {
                var productByName = ProductsCache.FirstOrDefault(p => p.Name?.Equals(productText, StringComparison.OrdinalIgnoreCase) ?? false);
                if (productByName != null)
                {
                    return productByName;
                }
            }
            
            if (productSettings.ProductAutocompleteTextSearchByReference)
            {
                var productByReference = ProductsCache.FirstOrDefault(p => p.Reference?.Equals(productText, StringComparison.OrdinalIgnoreCase) ?? false);
                if (productByReference != null)
                {
                    return productByReference;
                }
            }

            return null;
        }

        /// <summary>
        /// When text is present, validity only means that productToSet is non-null. When the text
        /// is empty and both products exist, validity is id equality. With empty text and either
        /// one null, ProductValid keeps its earlier value.
        /// </summary>
        public void ValidateProduct(ProductAutocompleteItemModel selectedProduct, ProductAutocompleteItemModel productToSet, string productText)
        {
            if (!string.IsNullOrEmpty(productText))
            {
                if (productToSet == null)
                {
                    ProductValid = false;
                }
                else
                {
                    ProductValid = true;
                }
            }
            else if (productToSet != null && selectedProduct != null)
            {
                ProductValid = productToSet.Id == selectedProduct.Id;
            }

            // The info icon shows only for a product that is present and marked valid.
            IsInfoIconVisible = productToSet != null && ProductValid.HasValue && ProductValid.Value;
        }

        /// <summary>
        /// Central setter. It rejects ids that are not allowed, then syncs
        /// SelectedProductSearchItem, the text, the display name and the colour, and finally
        /// validates.
        /// </summary>
        public ProductAutocompleteItemModel Product
        {
            get => _product;
            set
            {
                ProductAutocompleteItemModel productToSet = null;

                var clearProductText = false;
                WrongProduct = null;
                ProductValid = null;

                // A read-only text box never keeps typed text, so the text is marked for clearing
                // and DisplayName is reset.
                if (TextEditDisabled)
                {
                    clearProductText = true;
                    DisplayName = null;
                }

                if (value != null)
                {
                    if (AllowedProductsIds == null || AllowedProductsIds.Contains(value.Id))
                    {
                        productToSet = value;
                        ProductValid = true;
                        WrongProduct = null;
                    }
                    else
                    {
                        // A rejected product is not stored: _product becomes null and its name is
                        // kept in WrongProduct.
                        CurrentProductSearchItemText = null;
                        ProductValid = false;
                        WrongProduct = value.DisplayName;
                        IsInfoIconVisible = false;
                        clearProductText = true;
                    }
                }
                else
                {
                    CurrentProductSearchItemText = null;
                    ProductValid = null;
                    WrongProduct = null;
                    IsInfoIconVisible = false;
                    clearProductText = true;
                }

                // Stores the accepted product, or null when the value was rejected or null.
                SetProperty(ref _product, productToSet);

                // Runs before _lastProductBarcode is updated, so it compares against the
                // previously set product.
                LogMultipleScansTooFast(productToSet?.Barcode, "ProductSetter");

                if (productToSet != null)
                {
                    _lastProductBarcode = productToSet.Barcode;
                    _lastProductSetTime = DateTime.Now;
                }

                // Keeps the selected suggestion in step with the product. Its setter sees equal
                // ids and does not set Product again, which stops the two setters recursing. On
                // rejection both ids are null, so there is no loop either.
                if (value?.Id != SelectedProductSearchItem?.Id || _product == null)
                {
                    SelectedProductSearchItem = _product;
                }

                // Text is cleared when flagged; otherwise it mirrors the stored product's display
                // name.
                if (clearProductText && !string.IsNullOrWhiteSpace(ProductText))
                {
                    ProductText = null;
                }
                else if (_product?.DisplayName != ProductText)
                {
                    ProductText = _product?.DisplayName;
                }

                if (_product != null)
                {
                    DisplayName = _product.DisplayName;
                }

                // The special colour applies only to a stored product that needs special handling
                // and only when that colour is configured.
                if ((Product?.NeedsSpecialHandling ?? false) && _productNeedsSpecialHandlingTextColor.HasValue)
                {
                    ProductTextColor = _productNeedsSpecialHandlingTextColor.Value;
                }
                else
                {
                    ProductTextColor = _productTextColorDefault;
                }

                // Passes the stored product and the raw value. For a rejected value the text was
                // cleared, so the empty-text branch runs with a null stored product, and
                // ProductValid stays false as set above.
                ValidateProduct(Product, value, ProductText);
            }
        }

        /// <summary>
        /// Logs a warning when the same non-empty barcode is set again within 10 ms of the last
        /// stored product. Any exception is swallowed so this check never interrupts setting a
        /// product.
        /// </summary>
        public void LogMultipleScansTooFast(string barcodeToSet, string additionalDetails)
        {
            try
            {
                if (_lastProductSetTime > DateTime.Now.AddMilliseconds(MultipleScansTooFastTimeWindow))
                {
                    if (!string.IsNullOrEmpty(barcodeToSet))
                    {
                        if (_lastProductBarcode == barcodeToSet)
                        {
                            BaseClassAggregatedService.LoggerService.CreateEvent($"***DEBUG WARNING*** Product with barcode {barcodeToSet} set two times in less than 10ms period of time, {additionalDetails}").LogWarning();
                        }
                    }
                }
            }
            catch
            {
                //ignore
            }
        }

        public MvxObservableCollection<ProductAutocompleteItemModel> ProductSearchItems
        {
            get => _productSearchItems;
            set => SetProperty(ref _productSearchItems, value);
        }

        /// <summary>
        /// Changing the selection sets Product only when the ids differ. The Product setter may
        /// then set this property back to the accepted product, or to null on rejection.
        /// </summary>
        public ProductAutocompleteItemModel SelectedProductSearchItem
        {
            get => _selectedProductSearchItem;
            set
            {
                SetProperty(ref _selectedProductSearchItem, value);

                if (_selectedProductSearchItem?.Id != Product?.Id)
                {
                    LogMultipleScansTooFast(value?.Barcode, "SelectedProductSearchItem");
                    Product = value;
                }
            }
        }

        public string CurrentProductSearchItemText
        {
            get => _currentProductSearchItemText;
            set => SetProperty(ref _currentProductSearchItemText, value);
        }

        public string DisplayName
        {
            get => _displayName;
            set => SetProperty(ref _displayName, value);
        }

        public Color ProductTextColor
        {
            get => _productTextColor;
            set => SetProperty(ref _productTextColor, value);
        }

        /// <summary>
        /// The value is passed through GetScannedCodeIfContainsMarkers before it is stored, and
        /// blank text clears a set Product.
        /// </summary>
        public string ProductText
        {
            get => _productText;
            set
            {
                SetProperty(
                    ref _productText,
                    value.GetScannedCodeIfContainsMarkers());
                if (string.IsNullOrWhiteSpace(_productText) && Product != null)
                {
                    Product = null;
                }
            }
        }

        public string WrongProduct
        {
            get => _wrongProduct;
            set => SetProperty(ref _wrongProduct, value);
        }

        public bool? ProductValid
        {
            get => _productValid;
            set => SetProperty(ref _productValid, value);
        }
        
        public MvxObservableCollection<ProductAutocompleteItemModel> ProductsCache
        {
            get => _productsCache;
            set => SetProperty(ref _productsCache, value);
        }
        
        public List<Guid> AllowedProductsIds
        {
            get => _allowedProductsIds;
            set => SetProperty(ref _allowedProductsIds, value);
        }
        
        public List<OwnerModel> Owners
        {
            get => _owners;
            set => SetProperty(ref _owners, value);
        }

        /// <summary>
        /// Copies the owner's Id into OwnerId; the value must not be null.
        /// </summary>
        public OwnerModel SelectedOwner
        {
            get => _selectedOwner;
            set
            {
                SetProperty(ref _selectedOwner, value);
                OwnerId = value.Id;
            }
        }

        /// <summary>
        /// An id that is non-empty and present in Owners, set while no real owner is selected,
        /// picks the matching owner through SetSelectedOwner.
        /// </summary>
        public Guid OwnerId
        {
            get => _ownerId;
            set
            {
                SetProperty(ref _ownerId, value);
                if (value != Guid.Empty && (SelectedOwner == null || SelectedOwner == EmptyOwner) && Owners.Any(o => o.Id == value))
                {
                    SetSelectedOwner();
                }
            }
        }

        public bool ProductDetailsBelowControlVisible
        {
            get => _isProductDetailsBelowControlVisible;
            set => SetProperty(ref _isProductDetailsBelowControlVisible, value);
        }

        public bool IsOwnersSelectListVisible
        {
            get => _isOwnersSelectListVisible;
            set => SetProperty(ref _isOwnersSelectListVisible, value);
        }

        public bool TextEditDisabled
        {
            get => _textEditDisabled;
            set => SetProperty(ref _textEditDisabled, value);
        }

        public bool AutoCompleteDisabled
        {
            get => _autoCompleteDisabled;
            set => SetProperty(ref _autoCompleteDisabled, value);
        }

        public bool SubmitOnlyOnEnterMode
        {
            get => _submitOnlyOnEnterMode;
            set => SetProperty(ref _submitOnlyOnEnterMode, value);
        }

        public ICommand ClearProductInformation
        {
            get
            {
                _clearProductInformation = new MvxCommand(ClearProductInformationHandler);
                return _clearProductInformation;
            }
        }

        /// <summary>
        /// Supplied by the view and invoked after the product is cleared so that input focus
        /// returns to the text box.
        /// </summary>
        public Action RequestTextEditFocusCallback { get; set; }

        public bool IsInfoIconVisible
        {
            get => _isInfoIconVisible;
            set => SetProperty(ref _isInfoIconVisible, value);
        }

        public ICommand ProductInfoClick
        {
            get
            {
                _productInfoClick = new MvxCommand(ProductInfoClickHandler);
                return _productInfoClick;
            }
        }

        public ICommand ToggleRememberSelectedItem
        {
            get
            {
                _toggleRememberSelectedItem = new MvxCommand(() => RememberSelectedItem = !RememberSelectedItem);
                return _toggleRememberSelectedItem;
            }
        }
        
        /// <summary>
        /// Raised by the ProductInfoClick command through ProductInfoClickHandler.
        /// </summary>
        public event EventHandler ProductInfoClickedEvent;

        public bool RememberSelectedItem
        {
            get => _rememberSelectedItem;
            set => SetProperty(ref _rememberSelectedItem, value);
        }
        
        public bool IncludeProductQuantity
        {
            get => _includeProductQuantity;
            set => SetProperty(ref _includeProductQuantity, value);
        }

        /// <summary>
        /// Resets the control for a new entry but keeps the product when RememberSelectedItem is on
        /// and one is set.
        /// </summary>
        public void InitModel()
        {
            if (CanProductBeCleared())
            {
                ClearProduct();
            }
        }

        /// <summary>
        /// False only when remembering is on and a product exists.
        /// </summary>
        private bool CanProductBeCleared()
        {
            return !RememberSelectedItem || Product == null;
        }
        
        private void ClearProduct()
        {
            Product = null;
        }
        
        private void ProductInfoClickHandler()
        {
            ProductInfoClickedEvent?.Invoke(this, EventArgs.Empty);
        }
        
        /// <summary>
        /// Clears the product through the Product setter, which also resets the text and flags,
        /// then asks the view to refocus.
        /// </summary>
        public void ClearProductInformationHandler()
        {
            ClearProduct();
            RequestTextEditFocusCallback?.Invoke();
        }

        /// <summary>
        /// Rebuilds Owners from the server-side owners, so EmptyOwner is no longer in the list,
        /// then selects an owner.
        /// </summary>
        public void SetOwnersSelectList()
        {
            Owners = BaseClassAggregatedService.GlobalStateService.ServerSideOwners.Select(o => new OwnerModel
            {
                Id = o.Id,
                Name = o.Name
            }).ToList();

            SetSelectedOwner();
        }

        /// <summary>
        /// Acts only when the owner list is visible: it picks the owner matching OwnerId, or the
        /// first owner. First throws when no owner matches or when the list is empty.
        /// </summary>
        private void SetSelectedOwner()
        {
            if (IsOwnersSelectListVisible)
            {
                if (OwnerId != Guid.Empty)
                {
                    SelectedOwner = Owners.First(o => o.Id == OwnerId);
                    return;
                }

                SelectedOwner = Owners.First();
            }
        }
    }
}
