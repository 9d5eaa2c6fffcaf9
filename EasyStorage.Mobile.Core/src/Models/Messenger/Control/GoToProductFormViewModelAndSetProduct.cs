/*
 * Messenger message carrying product details to preset in a product form. Instances come only from
 * the two factory methods, because the constructor is private, and every instance has
 * SetProductWithoutServerValidation set to true.
 */
using EasyStorage.Mobile.Core.Models.Product;
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Models.Messenger.Control;

public class GoToProductFormViewModelAndSetProduct : MvxMessage
{
    public string ProductDisplayName { get; }
    public string ProductCode { get; }
    public string ProductBarcode { get; }
    public int ProductQuantity { get; }
    public Guid ProductId { get; }
    public bool SetProductWithoutServerValidation { get; }

    /// <summary>
    /// Carries no product: null strings, quantity 0 and Guid.Empty as id, yet still flagged to skip
    /// server validation.
    /// </summary>
    public static GoToProductFormViewModelAndSetProduct GoToProductFormViewModelAndSetEmptyProduct(object sender)
    {
        return new GoToProductFormViewModelAndSetProduct(sender, null, null, null, 0, Guid.Empty);
    }

    public static GoToProductFormViewModelAndSetProduct GoToProductFormViewModelAndSetWithoutServerCall(object sender, string productDisplayName, string productCode,
        string productBarcode, int quantity, Guid productId)
    {
        return new GoToProductFormViewModelAndSetProduct(sender, productDisplayName, productCode, productBarcode, quantity, productId);
    }

    private GoToProductFormViewModelAndSetProduct(object sender, string productDisplayName, string productCode,
        string productBarcode, int productQuantity, Guid productId) : base(sender)
    {
        ProductDisplayName = productDisplayName;
        ProductCode = productCode;
        ProductBarcode = productBarcode;
        ProductId = productId;
        ProductQuantity = productQuantity;
        SetProductWithoutServerValidation = true;
    }

    /// <summary>
    /// Builds a new autocomplete item from the stored fields on every call; for the empty message
    /// it has null texts, zero quantity and an empty id.
    /// </summary>
    public ProductAutocompleteItemModel GetProductItemWithoutServerValidation()
    {
        return new ProductAutocompleteItemModel
        {
            Id = ProductId,
            DisplayName = ProductDisplayName,
            Barcode = ProductBarcode,
            Code = ProductCode,
            Quantity = ProductQuantity
        };
    }
}
