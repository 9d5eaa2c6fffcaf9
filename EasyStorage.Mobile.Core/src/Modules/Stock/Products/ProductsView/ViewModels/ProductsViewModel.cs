/*
 * Serves a paged, filterable product list and opens product details when a row is selected.
 * GetProducts either appends the next page or, with replace set, reloads from the first page. A
 * static flag under a static lock allows one fetch at a time across every instance. A replace
 * request that arrives during a fetch is remembered and rerun once that fetch ends, while an
 * append request arriving then is dropped.
 */
using System.Windows.Input;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ProductsView;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Stock.Products.ProductsView.ViewModels;

public class ProductsViewModel : BaseViewModel
{
    /// <summary>
    /// Static, so a fetch running in one ProductsViewModel makes calls in every other instance
    /// return early.
    /// </summary>
    private static bool _fetchingProducts;
    private bool _replacePending;
    private static readonly object Lock = new();

    private MvxObservableCollection<ProductRowModel> _products = new();
    private ICommand _productSelected;
    private int _fetchedPages;
    private string _filter;
    private Guid _ownerId;

    public ProductsViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
    {
    }

    /// <summary>
    /// The offset is pages fetched times page size. With FetchedPages 2 and PageSize 50, the
    /// request skips 100 items. A replace request always asks from offset 0.
    /// </summary>
    public async Task GetProducts(bool replace)
    {
            lock (Lock)
            {
                if (_fetchingProducts)
                {
                    if (replace)
                    {
                        _replacePending = true;
                    }

                    return;
                }
            
                _fetchingProducts = true;
            }

            var fetchPage = FetchedPages;

            if (replace)
            {
                fetchPage = 0;
            }

            var productResponse = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
                .Execute(new GetProductsRequest(fetchPage * PageSize, PageSize, Filter, OwnerId));

            bool rerunReplace;

            // The result is applied under the lock so the page counter, the list and the
            // in-progress flag change together.
            lock (Lock)
            {
                var addedProducts = new MvxObservableCollection<ProductRowModel>();
            
                if (productResponse is { Success: true })
                {
                    if (
                        productResponse.ResponseData?.Products != null &&
                        productResponse.ResponseData.Products.Any()
                       )
                    {
                        addedProducts.AddRange(productResponse.ResponseData.Products.Select(p =>

                            new ProductRowModel
                            {
                                Id = p.Id,
                                DisplayNameTextFormatted = BaseClassAggregatedService.ProductColorService.ColorProductText(p.DisplayName, p.NeedsSpecialHandling)
                            })
                        );
                    }
                }

                // A replace assigns the new list even when it is empty or the request failed,
                // which clears the shown products. An append leaves the list unchanged when
                // nothing came back.
                if (replace)
                {
                    FetchedPages = 0;
                    Products = addedProducts;
                }
                else if (addedProducts.Any())
                {
                    Products.AddRange(addedProducts);
                }

                // The counter moves only when items arrived. An empty or failed page is requested
                // again on the next append. After a replace with results, FetchedPages ends at 1.
                if (addedProducts.Any())
                {
                    FetchedPages++;
                }

                _fetchingProducts = false;
                rerunReplace = _replacePending;
                _replacePending = false;
            }

            // Runs one queued replace, e.g. an owner change made while a page was loading, so the
            // list reflects the latest Filter and OwnerId.
            if (rerunReplace)
            {
                await GetProducts(true);
            }
    }

    public async Task ShowProduct(ProductRowModel product)
    {
        await ShowViewModel<ProductsProductDetailsMainViewModel, ProductToDisplayModel>(
            new ProductToDisplayModel
            {
                ProductId = product.Id
            }
        );
    }

    public MvxObservableCollection<ProductRowModel> Products
    {
        get => _products;
        set => SetProperty(ref _products, value);
    }

    public ICommand ProductSelected
    {
        get
        {
            if (_productSelected == null)
            {
                // Created once on first access and then reused.
                _productSelected = new MvxAsyncCommand<ProductRowModel>(ShowProduct);
            }

            return _productSelected;
        }
    }

    public int PageSize => BaseClassAggregatedService.PagingOptions.Value.DefaultDataPageSize;
    private int FetchedPages
    {
        get => _fetchedPages;
        set => SetProperty(ref _fetchedPages, value);
    }

    public string Filter
    {
        get => _filter;
        // The incoming value passes through GetScannedCodeIfContainsMarkers before it is stored.
        // Setting Filter does not start a fetch by itself.
        set => SetProperty(ref _filter, value.GetScannedCodeIfContainsMarkers());
    }

    public Guid OwnerId
    {
        get => _ownerId;
        set
        {
            SetProperty(ref _ownerId, value);

            // Every assignment starts a replace fetch without awaiting it, so the setter returns
            // before products arrive.
            GetProducts(true).ConfigureAwait(false);
        }
    }
}

public class ProductRowModel
{
    public Guid Id { get; set; }

    public Infrastructure.FormattedText.ITextFormatted DisplayNameTextFormatted { get; set; }
}
