/*
 * Flags special handling whenever the product comment has any non-whitespace character.
 */
namespace EasyStorage.Common.Modules.Stock.Product;

public class ProductSpecialHandling
{
    public bool NeedsSpecialHandling { get; }

    public ProductSpecialHandling(string productComment)
    {
        NeedsSpecialHandling = !string.IsNullOrWhiteSpace(productComment);
    }
}
