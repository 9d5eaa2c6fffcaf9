/*
 * Copies a StocktakeProduct into a plain row. Quantity is stored as its ToString text.
 */
using System;

namespace EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.Models;

public class StocktakeProductListRowModel
{
    /// <summary>
    /// A snapshot taken at construction, so later changes to the source product do not show here.
    /// IsRequested and ProductBarcode are not copied.
    /// </summary>
    public StocktakeProductListRowModel(StocktakeProduct stocktakeProduct)
    {
        ProductCode = stocktakeProduct.ProductCode;
        Quantity = stocktakeProduct.Quantity.ToString();
        QuantityOnStocktakeProduct = stocktakeProduct.QuantityOnStocktakeProduct;
        ProductId = stocktakeProduct.ProductId;
        ProductDisplayName = stocktakeProduct.ProductDisplayName;
    }

    public string? ProductCode { get; set; }
    public string? ProductDisplayName { get; set; }
    public string? Quantity { get; set; }
    public int QuantityOnStocktakeProduct { get; set; }
    public Guid ProductId { get; set; }
}
