namespace EasyStorage.Integration.Desktop.Worker.Common.Messages;

/// <summary>
/// The command names that the driver hands to a worker (WorkerRequestMessage.MessageCommand): a settings
/// type's name without its ERP prefix and without "Settings", the same for every worker.
/// </summary>
public static class WorkerCommands
{
    public const string CheckConnection = "CheckConnection";
    public const string GetStockItemsForExport = "GetStockItemsForExport";
    public const string GetStockItemForExport = "GetStockItemForExport";
    public const string GetSalesForExport = "GetSalesForExport";
    public const string UpdateSaleState = "UpdateSaleState";
    public const string UpdateSale = "UpdateSale";
    public const string ProcessVerifiedSale = "ProcessVerifiedSale";
    public const string GetPurchasesForExport = "GetPurchasesForExport";
    public const string UpdatePurchaseState = "UpdatePurchaseState";
    public const string ProcessReconciledPurchase = "ProcessReconciledPurchase";
    public const string ProcessImportedParcels = "ProcessImportedParcels";
    public const string CreateMMDocument = "CreateMMDocument";
    public const string CreateRwPwDocument = "CreateRwPwDocument";
}
