/*
 * Carries the product id that ProductsProductDetailsMainViewModel receives in PrepareViewModel.
 */
using System;

namespace EasyStorage.Mobile.Core.Modules.Stock.Products.ProductsView.ViewModels;

public class ProductToDisplayModel
{
    public Guid ProductId { get; set; }
}
