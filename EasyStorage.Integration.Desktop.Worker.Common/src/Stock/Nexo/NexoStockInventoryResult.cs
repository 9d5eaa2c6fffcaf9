/*
 * Stock level of one Nexo product in one warehouse, held as a decimal so it can be fractional.
 */
namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Stock.Nexo;

public class NexoStockInventoryResult
{
    public int ProductId { get; set; }
    public decimal Stock { get; set; }
    public string WarehouseSymbol { get; set; }
}
