/*
 * One product row in a stocktake, observable so bindings refresh. Setting Quantity or
 * QuantityOnStocktakeProduct also rebuilds the combined text, e.g. 3 and 5 give "3 | 5".
 * BackgroundColor is DarkRed for requested products and transparent otherwise. It is computed on
 * each read, and no change is raised for it when IsRequested is set.
 */
using System;
using System.Drawing;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.Models;

public class StocktakeProduct : MvxViewModel
{
    public string? ProductCode { get; set; }
    public string? ProductDisplayName { get; set; }

    private int _quantity;
    private int _quantityOnStocktake;
    private string? _stocktakeProductQuantityAndInventoryQuantity;

    public int Quantity
    {
        get => _quantity;
        set
        {
            SetProperty(ref _quantity, value);
            // Rebuilt even when SetProperty found the value unchanged, so the text always matches
            // both current quantities.
            StocktakeProductQuantityAndInventoryQuantity = $"{Quantity} | {QuantityOnStocktakeProduct}";
        }
    }

    public int QuantityOnStocktakeProduct
    {
        get => _quantityOnStocktake;
        set
        {
            SetProperty(ref _quantityOnStocktake, value);
            StocktakeProductQuantityAndInventoryQuantity = $"{Quantity} | {QuantityOnStocktakeProduct}";
        }
    }

    public string? StocktakeProductQuantityAndInventoryQuantity
    {
        get => _stocktakeProductQuantityAndInventoryQuantity;
        set => SetProperty(ref _stocktakeProductQuantityAndInventoryQuantity, value);
    }

    public Guid ProductId { get; set; }
    public string? ProductBarcode { get; set; }
    public bool IsRequested { get; set; }

    public Color BackgroundColor
    {
        get
        {
            if (!IsRequested)
                return Color.Transparent;
            return Color.DarkRed;
        }
    }
}
