/*
 * Product data for one stocktake entry, linked to its stocktake run. A null Quantity is allowed.
 */
using System;

namespace EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.Models;

public class StocktakeProductDetailsModel
{
    public StocktakeProcessModel? StocktakeProcessModel { get; set; }
    public Guid ProductId { get; set; }
    public int? Quantity { get; set; }
    public string? ProductDisplayName { get; set; }
    public string? ProductCode { get; set; }
}
