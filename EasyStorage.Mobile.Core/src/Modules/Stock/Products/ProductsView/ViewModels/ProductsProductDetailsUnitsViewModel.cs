/*
 * Lists the units defined for the parent view model's product, turning each API unit into a row
 * with descriptive strings. Loading happens on initialization through GetProductUnits, which can
 * also be called again to refresh.
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ProductsView;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Stock.Products.ProductsView.ViewModels;

public class ProductsProductDetailsUnitsViewModel : ChildBaseViewModel<ProductsProductDetailsMainViewModel>
{
    /// <summary>
    /// Null until the first GetProductUnits call completes.
    /// </summary>
    private MvxObservableCollection<ProductUnitDetailedViewModel> _productUnits;
    
    public ProductsProductDetailsUnitsViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
    {
    }
    
    public override async Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
    {
        await GetProductUnits();
    }

    /// <summary>
    /// A new collection is always assigned, even when the request fails, so a failure clears the
    /// units shown earlier instead of keeping them. The parent's Product must already be set.
    /// </summary>
    public async Task GetProductUnits()
    {
        var productUnits = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new GetProductUnitsRequest(ParentViewModel.Product.ProductId));
        var productUnitsInformation = new MvxObservableCollection<ProductUnitDetailedViewModel>();
        
        if(productUnits.Success)
        {
            foreach(var productUnit in productUnits.ResponseData.ProductUnits)
            {
                var productUnitDetails = new ProductUnitDetailedViewModel
                {
                    QuantityLimit = productUnit.QuantityLimit,
                    UnitDescription = productUnit.UnitName + " (" + productUnit.UnitSymbol + ")",
                };
                    
                // The size text is set only when the type name and size symbol are non-blank and
                // depth and width are non-null. Height is not checked. Example: depth 30, height
                // 20, width 10 and symbol cm give "Name (30 x 20 x 10 cm)". Otherwise
                // UnitTypeDescription stays unset.
                if (!string.IsNullOrWhiteSpace(productUnit.UnitTypeName))
                {
                    if (productUnit.UnitTypeDepth != null)
                    {
                        if (productUnit.UnitTypeWidth != null && !string.IsNullOrWhiteSpace(productUnit.UnitTypeSizeMeasurementUnitSymbol))
                        {
                            productUnitDetails.UnitTypeDescription = $"{productUnit.UnitTypeName} ({productUnit.UnitTypeDepth} x {productUnit.UnitTypeHeight} x {productUnit.UnitTypeWidth} {productUnit.UnitTypeSizeMeasurementUnitSymbol})";
                        }
                    }
                }

                // The weight text needs both a non-blank weight symbol and a non-null limit, e.g.
                // 12.5 and kg give "12.5 kg".
                if (!string.IsNullOrWhiteSpace(productUnit.UnitTypeWeightMeasurementUnitSymbol))
                {
                    if (productUnit.UnitTypeWeightLimit != null)
                    {
                        productUnitDetails.UnitTypeWeightLimitDescription = $"{productUnit.UnitTypeWeightLimit} {productUnit.UnitTypeWeightMeasurementUnitSymbol}";
                    }
                }
                    
                productUnitsInformation.Add(productUnitDetails);
            }
        }
            
        ProductUnits = productUnitsInformation;
    }
    
    public MvxObservableCollection<ProductUnitDetailedViewModel> ProductUnits
    {
        get => _productUnits;
        set => SetProperty(ref _productUnits, value);
    }
}
