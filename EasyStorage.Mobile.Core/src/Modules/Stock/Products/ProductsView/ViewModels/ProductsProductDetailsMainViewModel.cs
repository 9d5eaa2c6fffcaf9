/*
 * Parent view model for the product details screen. PrepareViewModel stores the incoming
 * ProductToDisplayModel as Product. Initialization requests that product's details and maps the
 * response into ProductDetails. The info child watches ProductDetails, and the locations child
 * reads Product for its inventory request.
 */
using System.Threading.Tasks;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ProductsView;

namespace EasyStorage.Mobile.Core.Modules.Stock.Products.ProductsView.ViewModels;

public class ProductsProductDetailsMainViewModel : ParentBaseViewModel<ProductToDisplayModel>
{
    public ProductsProductDetailsMainViewModel(IBaseClassAggregatedService baseClassAggregatedService)
        : base(baseClassAggregatedService)
    {
    }

    /// <summary>
    /// Must run before initialization, which dereferences Product without a null check.
    /// </summary>
    protected override void PrepareViewModel(ProductToDisplayModel productToDisplay)
    {
        Product = productToDisplay;
    }

    public override async Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
    {
        // On failure ProductDetails is not touched, so it stays null on first load and the info
        // child shows nothing.
        var result = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
            .Execute(new GetProductDetailsRequest(Product!.ProductId));

        if (result.Success)
        {
            // Assigning a new object raises the change notification that the info child's watcher
            // reacts to. Display name and comment are both colored with the same
            // NeedsSpecialHandling flag.
            ProductDetails = new ProductDetailsToDisplayProductModel
            {
                Id = result.ResponseData!.Id,
                Name = result.ResponseData.Name,
                Barcode = result.ResponseData.Barcode,
                Brand = result.ResponseData.Brand,
                GroupName = result.ResponseData.GroupName,
                OwnerName = result.ResponseData.OwnerName,
                DisplayNameTextFormatted = BaseClassAggregatedService.ProductColorService.ColorProductText(result.ResponseData.DisplayName, result.ResponseData.NeedsSpecialHandling),

                Width = result.ResponseData.Width,
                Height = result.ResponseData.Height,
                Depth = result.ResponseData.Depth,
                Weight = result.ResponseData.Weight,
                ImagePrimaryMediumUrl = result.ResponseData.ImagePrimaryMediumUrl,

                SizeMeasurementUnitSymbol = result.ResponseData.SizeMeasurementUnitSymbol,
                WeightMeasurementUnitSymbol = result.ResponseData.WeightMeasurementUnitSymbol,

                CommentTextFromatted = BaseClassAggregatedService.ProductColorService.ColorProductText(result.ResponseData.Comment, result.ResponseData.NeedsSpecialHandling)
            };
        }
    }

    private ProductDetailsToDisplayProductModel? _productDetails;

    public ProductDetailsToDisplayProductModel? ProductDetails
    {
        get => _productDetails;
        set => SetProperty(ref _productDetails, value);
    }

    private ProductToDisplayModel? _product;

    /// <summary>
    /// Also read by ProductsProductDetailsLocationsViewModel to build its
    /// GetInventoryByProductRequest.
    /// </summary>
    public ProductToDisplayModel? Product
    {
        get => _product;
        set => SetProperty(ref _product, value);
    }
}
