/*
 * Drives a product-picking control. A nested PickProductCodeAutocompleteControlViewModel holds the
 * product the user picks, and a watcher on it moves each pick whose id appears in AllowedProducts
 * into ProductsSelected, then clears the pick. Setting AllowedProducts, OwnerId or ProductsCache
 * pushes the matching data down into the nested model. A second watcher, on ProductsSelected,
 * recomputes AllProductsScanned and plays success or danger sounds by comparing a selected
 * quantity with its desired amount. PerItemProductScanRequired decides whether repeated picks add
 * up quantities or reset them to the desired amount. DisableSounds mutes feedback while a given
 * action runs.
 */
using System.Drawing;
using EasyStorage.Common.Infrastructure;
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Web.Client.Api.Mobile;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Command;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Infrastructure.FormattedText;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductsView.Services;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Stock.Products.ProductAutocompleteControlView.ViewModels;

public class ProductsAutocompleteViewModel : BaseViewModel
{
    private readonly IShowProductDetailsDialogViewService _showProductDetailsDialogViewService;

    public ProductsAutocompleteViewModel(IBaseClassAggregatedService baseClassAggregatedService,
        IShowProductDetailsDialogViewService showProductDetailsDialogViewService) : base(baseClassAggregatedService)
    {
        _showProductDetailsDialogViewService = showProductDetailsDialogViewService;
        ProductsAutocompleteControlPickProductCode = new PickProductCodeAutocompleteControlViewModel(baseClassAggregatedService);
    }

    /// <summary>
    /// Returns the DesiredAmount of the first allowed entry with this id. The result is null when
    /// AllowedProducts is null, no entry matches (including a null productId), or the entry's
    /// DesiredAmount is null.
    /// </summary>
    private int? GetMaxAmount(Guid? productId)
    {
        return AllowedProducts == null ? null : AllowedProducts.Where(p => p.ProductId == productId).Select(p => p.DesiredAmount).FirstOrDefault();
    }

    /// <summary>
    /// All three watchers are registered on each call.
    /// </summary>
    public override Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
    {
        WatchProductAutocompleteControlPickProductCodeProduct();
        WatchProductAutocompleteControlPickProductCodeWrongProduct();
        WatchAmount();
        return Task.CompletedTask;
    }

    private void WatchAmount()
    {
        WatchProperty(nameof(ProductsSelected), () =>
        {
            // True only when AllowedProducts is non-empty and every allowed product has a selected
            // row with Quantity at or above DesiredAmount. A null on either side makes the
            // comparison false. Example: desired 3 with selected 3 gives true, and selected 2
            // gives false. A null or empty list yields null or false, and the == true turns that
            // into false.
            AllProductsScanned = AllowedProducts?.Count > 0 && AllowedProducts?.All(a =>
            {
                var pAmountSelected = ProductsSelected
                    .FirstOrDefault(ps => ps.Id == a.ProductId);
                if (pAmountSelected != null && pAmountSelected.Quantity >= a.DesiredAmount)
                {
                    return true;
                }

                return false;
            }) == true;

            // Only the first selected row is checked for sounds. With a desired amount of 5,
            // quantity 5 plays success, 6 plays danger and 4 plays nothing.
            var maxAmount = GetMaxAmount(ProductsSelected.FirstOrDefault()?.Id);
            var amountSelected = ProductsSelected.FirstOrDefault()?.Quantity;

            if (maxAmount != null)
            {
                if (amountSelected is not null && amountSelected == maxAmount)
                {
                    PlaySuccessSound();
                }

                if (amountSelected > maxAmount)
                {
                    PlayDangerSound();
                }
            }
        }, true);
    }

    /// <summary>
    /// Both sound helpers stay silent while DisableSounds is running its action.
    /// </summary>
    private void PlaySuccessSound()
    {
        if (!_disableSounds)
        {
            BaseClassAggregatedService.AudioService.PlaySuccessAlarmShort();
        }
    }

    private void PlayDangerSound()
    {
        if (!_disableSounds)
        {
            BaseClassAggregatedService.AudioService.PlayDangerAlarmShort();
        }
    }

    private void WatchProductAutocompleteControlPickProductCodeWrongProduct()
    {
        ProductsAutocompleteControlPickProductCode.WatchProperty(nameof(ProductsAutocompleteControlPickProductCode.ProductValid),
            () =>
            {
                // Only an explicit false plays the danger sound; a null ProductValid does not.
                if (ProductsAutocompleteControlPickProductCode.ProductValid == false)
                {
                    PlayDangerSound();
                }
            }, false);
    }

    private void WatchProductAutocompleteControlPickProductCodeProduct()
    {
        ProductsAutocompleteControlPickProductCode.WatchProperty(nameof(ProductsAutocompleteControlPickProductCode.Product),
            () =>
            {
                // A pick whose id is not in AllowedProducts stays in the nested model and is not
                // added.
                if (ProductsAutocompleteControlPickProductCode.Product != null && AllowedProducts.Any(p => p.ProductId == ProductsAutocompleteControlPickProductCode.Product.Id))
                {
                    var productToAdd = ProductsAutocompleteControlPickProductCode.Product;
                    // Clearing the pick fires this watcher again with a null Product, which the
                    // null check above ignores, and leaves the control ready for the next pick.
                    ProductsAutocompleteControlPickProductCode.Product = null;

                    if (ProductsSelected.All(p => p.Id != productToAdd.Id))
                    {
                        // The starting quantity is the desired amount, or 1 if there is none, when
                        // per-item scanning is off. When it is on, the scanned item's own Quantity
                        // is used. For example, a desired amount of 4 makes the row start at 4.
                        ProductsSelected.Add(new ProductSelectedInternalModel(productToAdd.Id, productToAdd.DisplayName,
                            !PerItemProductScanRequired ? GetMaxAmount(productToAdd.Id) ?? 1 : productToAdd.Quantity, DeleteProduct, ShowProductInfo, BaseClassAggregatedService));
                        HasProductSelected = true;
                        DisplayNameProductsSelected = productToAdd.DisplayName;
                    }
                    else
                    {
                        var productExisting =
                            ProductsSelected.FirstOrDefault(p => p.Id == productToAdd.Id);

                        if (productExisting != null)
                        {
                            if (PerItemProductScanRequired)
                            {
                                // Per-item scanning adds up quantities, so 2 plus a scan of 1
                                // gives 3. A null on either side makes the sum null.
                                productExisting.Quantity = productExisting.Quantity + productToAdd.Quantity;
                            }
                            else
                            {
                                // Without per-item scanning, picking the product again does not
                                // increase the quantity; it resets it to the desired amount, or to
                                // 1.
                                productExisting.Quantity = GetMaxAmount(productToAdd.Id) ?? 1;
                            }
                        }
                    }
                }
            }, false);
    }

    public Task DeleteProduct(ProductSelectedInternalModel product)
    {
        ProductsSelected.Remove(product);
        return Task.CompletedTask;
    }

    public async Task ShowProductInfo(ProductSelectedInternalModel product)
    {
        await _showProductDetailsDialogViewService.Show(product.Id, BaseClassAggregatedService, false);
    }

    public MvxObservableCollection<AllowedProductModel> AllowedProducts
    {
        get
        {
            return _allowedProducts;
        }
        set
        {
            // Only the ids are pushed down; a null list becomes an empty list for the nested
            // model.
            ProductsAutocompleteControlPickProductCode.AllowedProductIds = value?.Select(p => p.ProductId).ToList() ?? new List<Guid>();
            SetProperty(ref _allowedProducts, value);
        }
    }

    public class AllowedProductModel
    {
        public Guid ProductId { get; set; }

        public int? DesiredAmount { get; set; }
    }

    private MvxObservableCollection<AllowedProductModel> _allowedProducts;

    public bool AllProductsScanned
    {
        get
        {
            return _allProductsScanned;
        }
        set
        {
            SetProperty(ref _allProductsScanned, value);
        }
    }

    private bool _allProductsScanned;

    public Guid OwnerId
    {
        get
        {
            return _ownerId;
        }
        set
        {
            ProductsAutocompleteControlPickProductCode.OwnerId = value;
            SetProperty(ref _ownerId, value);
        }
    }

    private Guid _ownerId;

    public MvxObservableCollection<ProductAutocompleteItemModel> ProductsCache
    {
        get
        {
            return _productsCache;
        }
        set
        {
            // The nested model gets a new collection holding the same items, so later adds or
            // removes here are not seen there. Null is passed down as null.
            ProductsAutocompleteControlPickProductCode.ProductsCache = value != null ? new MvxObservableCollection<ProductAutocompleteItemModel>(value) : null;
            SetProperty(ref _productsCache, value);
        }
    }

    private MvxObservableCollection<ProductAutocompleteItemModel> _productsCache;

    public MvxObservableCollection<ProductSelectedInternalModel> ProductsSelected
    {
        get
        {
            return _productsSelected;
        }
        set
        {
            SetProperty(ref _productsSelected, value);
        }
    }

    private MvxObservableCollection<ProductSelectedInternalModel> _productsSelected;

    /// <summary>
    /// One row in the selection list. Its delete and info commands call the owner's callbacks with
    /// this row as the argument.
    /// </summary>
    public class ProductSelectedInternalModel : BaseViewModel
    {
        public ProductSelectedInternalModel(Guid id, string displayName, int? quantity,
            Func<ProductSelectedInternalModel, Task> onDelete,
            Func<ProductSelectedInternalModel, Task> onShowProductInfo,
            IBaseClassAggregatedService baseAggregatedService) : base(baseAggregatedService)
        {
            Id = id;
            Quantity = quantity;
            DeleteCommand = new NonParallelCommandAsync(() => onDelete(this));
            ShowProductInfoCommand = new NonParallelCommandAsync(() => onShowProductInfo(this));
            DisplayName = displayName;
            // Shown as the global info icon, a space, then the name.
            DisplayNameFormatted = BaseClassAggregatedService.FormattedTextFactory.Create()
                .AddImage(BaseClassAggregatedService.IconService.GlobalInfoIcon)
                .AddText(" ")
                .AddText(displayName);
        }

        public Guid Id
        {
            get
            {
                return _id;
            }
            set
            {
                SetProperty(ref _id, value);
            }
        }

        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                SetProperty(ref _displayName, value);
            }
        }
        
        public ITextFormatted DisplayNameFormatted
        {
            get
            {
                return _displayNameFormatted;
            }
            set
            {
                SetProperty(ref _displayNameFormatted, value);
            }
        }

        public int? Quantity
        {
            get
            {
                return _quantity;
            }
            set
            {
                SetProperty(ref _quantity, value);
                // Quantities above 1 get the distinct text color; 1, 0 or null get white.
                TextColor = value > 1
                    ? BaseClassAggregatedService.ColorService.GetColorByResourceId(BaseClassAggregatedService.ColorService
                        .TextColorDistinctUiElement)
                    : BaseClassAggregatedService.ColorService.GetColorByResourceId(BaseClassAggregatedService.ColorService
                        .White);
            }
        }

        public Color TextColor
        {
            get
            {
                return _textColor;
            }
            set
            {
                SetProperty(ref _textColor, value);
            }
        }

        public IMvxCommand DeleteCommand { get; }
        public IMvxCommand ShowProductInfoCommand { get; }

        private Guid _id;
        private string _displayName;
        private ITextFormatted _displayNameFormatted;
        private int? _quantity;
        private Color _textColor;
    }

    /// <summary>
    /// Set to true only when a new product row is added.
    /// </summary>
    public bool? HasProductSelected
    {
        get
        {
            return _hasProductSelected;
        }
        set
        {
            SetProperty(ref _hasProductSelected, value);
        }
    }

    private bool? _hasProductSelected;

    /// <summary>
    /// Holds the control's state. The outer view model fills AllowedProductIds, ProductsCache and
    /// OwnerId, and watches Product and ProductValid.
    /// </summary>
    public class PickProductCodeAutocompleteControlViewModel : BaseViewModel
    {
        public PickProductCodeAutocompleteControlViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
        {
        }

        public List<Guid> AllowedProductIds
        {
            get
            {
                return _allowedProductIds;
            }
            set
            {
                SetProperty(ref _allowedProductIds, value);
            }
        }

        private List<Guid> _allowedProductIds;

        public MvxObservableCollection<ProductAutocompleteItemModel> ProductsCache
        {
            get
            {
                return _productsCache;
            }
            set
            {
                SetProperty(ref _productsCache, value);
            }
        }

        private MvxObservableCollection<ProductAutocompleteItemModel> _productsCache;

        public ProductAutocompleteItemModel Product
        {
            get
            {
                return _product;
            }
            set
            {
                SetProperty(ref _product, value);
            }
        }

        private ProductAutocompleteItemModel _product;

        public bool? ProductValid
        {
            get
            {
                return _productValid;
            }
            set
            {
                SetProperty(ref _productValid, value);
            }
        }

        private bool? _productValid;

        public Guid OwnerId
        {
            get
            {
                return _ownerId;
            }
            set
            {
                SetProperty(ref _ownerId, value);
            }
        }

        private Guid _ownerId;

        public string ProductText
        {
            get
            {
                return _productText;
            }
            set
            {
                SetProperty(ref _productText, value);
            }
        }

        private string _productText;

    }

    public PickProductCodeAutocompleteControlViewModel ProductsAutocompleteControlPickProductCode { get; set; }
        
    public bool PerItemProductScanRequired
    {
        get
        {
            return _perItemProductScanRequired;
        }
        set
        {
            SetProperty(ref _perItemProductScanRequired, value);
        }
    }

    public string DisplayNameProductsSelected
    {
        get
        {
            return _displayNameProductsSelected;
        }
        set
        {
            SetProperty(ref _displayNameProductsSelected, value);
        }
    }

    /// <summary>
    /// An immutable record of id, name and quantity, with no commands or colors.
    /// </summary>
    public class ProductSelectedExternalModel
    {
        public ProductSelectedExternalModel(Guid id, string displayName, int? quantity)
        {
            Id = id;
            DisplayName = displayName;
            Quantity = quantity;
        }

        public Guid Id { get; }
        public string DisplayName { get; }
        public int? Quantity { get; }
    }

    private bool _perItemProductScanRequired;

    private string _displayNameProductsSelected;
    
    /// <summary>
    /// Read by PlaySuccessSound and PlayDangerSound.
    /// </summary>
    private bool _disableSounds = false;

    /// <summary>
    /// Sounds started while the action runs, including those from watchers fired inside it, are
    /// suppressed. The finally block turns sounds back on even if the action throws. It always
    /// resets the flag to false rather than the earlier value, so an inner nested call turns sounds
    /// back on before the outer one finishes.
    /// </summary>
    public void DisableSounds(Action action)
    {
        _disableSounds = true;
        try
        {
            action();
        }
        finally
        {
            _disableSounds = false;
        }
    }
}
