/*
 * Shows per-warehouse stock quantities for the product held by the parent details view model. One
 * request is made on initialization, and each returned warehouse becomes a row whose text turns to
 * the danger color when allocation is missing.
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ProductsView;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Stock.Products.ProductsView.ViewModels;

public class ProductsProductDetailsStockLevelsViewModel : ChildBaseViewModel<ProductsProductDetailsMainViewModel>
{
    private MvxObservableCollection<ProductStockLevelsRowModel> _productLocations = new();
    
    public ProductsProductDetailsStockLevelsViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
    {
    }
    
    /// <summary>
    /// Uses the parent's ProductId, so the parent's Product must be set before this runs. On a
    /// failed response or a null StockLevels list, ProductStockLevels is not replaced and keeps its
    /// previous contents, which start as an empty collection.
    /// </summary>
    public override async Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
    {
        var productInventoryLocationsResponse = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new GetProductStockLevelsRequest(ParentViewModel.Product.ProductId));
        
        if(productInventoryLocationsResponse.Success)
        {
            if (productInventoryLocationsResponse.ResponseData?.StockLevels != null)
            {
                ProductStockLevels = new MvxObservableCollection<ProductStockLevelsRowModel>(productInventoryLocationsResponse.ResponseData.StockLevels.Select(s => new ProductStockLevelsRowModel
                {
                    WarehouseName = s.WarehouseName,
                    MissingAllocationQuantity = s.MissingAllocationQuantity,
                    StorageZonesQuantity = s.StorageZonesQuantity,
                    TransferZonesQuantity = s.TransferZonesQuantity,
                    TextColor = s.MissingAllocationQuantity > 0 ? BaseClassAggregatedService.ColorService.GetColorByResourceId(BaseClassAggregatedService.ColorService.TextDanger) : BaseClassAggregatedService.ColorService.GetColorByResourceId(BaseClassAggregatedService.ColorService.White)
                }));
            }
        }
    }

    public MvxObservableCollection<ProductStockLevelsRowModel> ProductStockLevels
    {
        get => _productLocations;
        set => SetProperty(ref _productLocations, value);
    }
}
