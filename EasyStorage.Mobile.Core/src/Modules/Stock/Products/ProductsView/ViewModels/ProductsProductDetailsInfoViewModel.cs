/*
 * Turns the parent's ProductDetails into a size text, a weight text and a visibility flag for
 * each. On initialization it registers a watcher on the parent's ProductDetails property. Each
 * time that property changes to a non-null value, DisplayProductDetails recomputes all four
 * properties.
 */
using System.Threading.Tasks;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;

namespace EasyStorage.Mobile.Core.Modules.Stock.Products.ProductsView.ViewModels;

public class ProductsProductDetailsInfoViewModel : ChildBaseViewModel<ProductsProductDetailsMainViewModel>
{
    public ProductsProductDetailsInfoViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
    {
    }

    public override Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
    {
        // The parent sets ProductDetails only after its own awaited request, so the values are
        // picked up through change notification. A change to null is ignored, so the last texts
        // stay in place.
        WatchProperty(ParentViewModel!, nameof(ProductsProductDetailsMainViewModel.ProductDetails), () =>
        {
            if (ParentViewModel.ProductDetails != null)
                DisplayProductDetails();
            return Task.CompletedTask;
        });
           return Task.CompletedTask;
    }

    private string? _size;
    public string? Size
    {
        get => _size;
        set => SetProperty(ref _size, value);
    }
    
    private string? _weight;
    public string? Weight
    {
        get => _weight;
        set => SetProperty(ref _weight, value);
    }
    
    private bool _sizeVisible;
    public bool SizeVisible
    {
        get => _sizeVisible;
        set => SetProperty(ref _sizeVisible, value);
    }
    
    private bool _weightVisible;
    public bool WeightVisible
    {
        get => _weightVisible;
        set => SetProperty(ref _weightVisible, value);
    }
    
    private void DisplayProductDetails()
    {
        // The decimals use default formatting, so width 10, height 20, depth 5 and symbol "cm"
        // give "10 x 20 x 5 cm".
        Size = $"{ParentViewModel.ProductDetails!.Width} x {ParentViewModel.ProductDetails.Height} x {ParentViewModel.ProductDetails.Depth} {ParentViewModel.ProductDetails.SizeMeasurementUnitSymbol}";
        // Size is shown only when all three dimensions are positive, so a width of 0 hides it even
        // if height and depth are set.
        SizeVisible = ParentViewModel.ProductDetails.Width > 0 && ParentViewModel.ProductDetails.Height > 0 && ParentViewModel.ProductDetails.Depth > 0;
        
        // N4 gives four decimals with the current culture's group separator; in en-US, 1234.5 with
        // "kg" gives "1,234.5000 kg".
        Weight = $"{ParentViewModel.ProductDetails.Weight:N4} {ParentViewModel.ProductDetails.WeightMeasurementUnitSymbol}";
        WeightVisible = ParentViewModel.ProductDetails.Weight > 0;
    }
}
