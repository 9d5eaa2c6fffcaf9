/*
 * Declares an empty parameter type whose constructor sets nothing.
 */
namespace EasyStorage.Mobile.Core.Modules.Stock.Products.ProductAutocompleteControlView.ViewModels;

public class ProductAutocompleteInputParameter
{
    public ProductAutocompleteInputParameter()
    {
            
    }
}
