/*
 * Stock level of one Subiekt product in one warehouse, held as a decimal quantity.
 */
namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Stock.Subiekt;

public class SubiektStockInventoryResult
{
    public int ProductId { get; set; }
    public decimal Stock { get; set; }
    public string WarehouseSymbol { get; set; }
}
