/*
 * Stock level of one Optima product in one warehouse, held as a decimal quantity.
 */
namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Stock.Optima;

public class OptimaStockInventoryResult
{
    public int ProductId { get; set; }
    public decimal Stock { get; set; }
    public string WarehouseSymbol { get; set; }
}
