/*
 * Non-generic form of the autocomplete control that fixes the view model type to
 * ProductAutocompleteInputViewModel and passes the layout constructor arguments straight to the
 * base class.
 */
using Android.Content;
using Android.Util;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductAutocompleteControlView.ViewModels;

namespace EasyStorage.Mobile.Android.Modules.Stock.Product.ProductAutocompleteControlView;

public class ProductAutocompleteControl : ProductAutocompleteBaseControl<ProductAutocompleteInputViewModel>
{
    public ProductAutocompleteControl(Context context, IAttributeSet attrs) : base(context, attrs)
    {
    }
}
