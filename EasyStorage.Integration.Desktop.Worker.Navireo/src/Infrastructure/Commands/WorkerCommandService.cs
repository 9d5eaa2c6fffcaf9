/*
 * Maps a command name from WorkerCommands to the Navireo service that carries it out. Run
 * deserializes the one settings JSON string into the settings type that command expects, awaits
 * the service, and returns the service's result as object. The constructor supplies every service
 * and the JSON service, and they are held in readonly fields; Run changes no state, so one
 * instance can take any number of calls. Run's signature fits the runCommand delegate that
 * WorkerProcess.Run accepts. Eight command names are handled, and the other five names in
 * WorkerCommands reach the NotSupportedException.
 */
using EasyStorage.Integration.Common.Infrastructure;
using EasyStorage.Integration.Desktop.Worker.Common.Messages;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.Navireo;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.Navireo;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Stock.Navireo;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.Navireo.MM;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Configuration;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Purchase.Purchase.Services.Export;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Purchase.Purchase.Services.Update;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Sale.Sale.Services.Export;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Sale.Sale.Services.Update;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Stock.Product.Services.Export;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Warehouse.Documents.Services.MM;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Commands;

/// <summary>
/// Hands a command from the driver to the service that does it, with the command's settings.
/// </summary>
public class WorkerCommandService
{
    private readonly ICheckConnectionService _checkConnectionService;
    private readonly ISaleExportService _saleExportService;
    private readonly UpdateSaleStateService _updateSaleStateService;
    private readonly IPurchaseExportService _purchaseExportService;
    private readonly UpdatePurchaseStateService _updatePurchaseStateService;
    private readonly IProductExportService _productExportService;
    private readonly IMMDocumentCreationService _mmDocumentCreationService;
    private readonly WorkerInputOutputJsonService _jsonService;

    public WorkerCommandService(
        ICheckConnectionService checkConnectionService,
        ISaleExportService saleExportService,
        UpdateSaleStateService updateSaleStateService,
        IPurchaseExportService purchaseExportService,
        UpdatePurchaseStateService updatePurchaseStateService,
        IProductExportService productExportService,
        IMMDocumentCreationService mmDocumentCreationService,
        WorkerInputOutputJsonService jsonService)
    {
        _checkConnectionService = checkConnectionService;
        _saleExportService = saleExportService;
        _updateSaleStateService = updateSaleStateService;
        _purchaseExportService = purchaseExportService;
        _updatePurchaseStateService = updatePurchaseStateService;
        _productExportService = productExportService;
        _mmDocumentCreationService = mmDocumentCreationService;
        _jsonService = jsonService;
    }

    /// <summary>
    /// Any exception from Deserialize or from the awaited service passes to the caller unchanged,
    /// because await rethrows the original exception.
    /// </summary>
    public async Task<object> Run(string command, string settingsJson)
    {
        // The switch matches command against the WorkerCommands constants by exact, case-sensitive
        // comparison, so "checkconnection" does not match. Settings are deserialized only after a
        // case matches, so settingsJson must have the shape of that case's settings type.
        switch (command)
        {
            case WorkerCommands.CheckConnection:
                // CheckConnection uses the common CheckConnectionSettings rather than a Navireo
                // type, so only the connection string, login and password are read from its JSON.
                return await _checkConnectionService.CheckConnection(_jsonService.Deserialize<CheckConnectionSettings>(settingsJson));
            case WorkerCommands.GetSalesForExport:
                return await _saleExportService.ExportSalesWithProducts(_jsonService.Deserialize<NavireoGetSalesForExportSettings>(settingsJson));
            case WorkerCommands.UpdateSaleState:
                return await _updateSaleStateService.UpdateState(_jsonService.Deserialize<NavireoUpdateSaleStateSettings>(settingsJson));
            case WorkerCommands.GetPurchasesForExport:
                return await _purchaseExportService.ExportPurchasesProducts(_jsonService.Deserialize<NavireoGetPurchasesForExportSettings>(settingsJson));
            case WorkerCommands.UpdatePurchaseState:
                return await _updatePurchaseStateService.UpdateState(_jsonService.Deserialize<NavireoUpdatePurchaseStateSettings>(settingsJson));
            case WorkerCommands.GetStockItemForExport:
                // A single stock item and the full stock list go to the same product export
                // service, through different methods and different settings types.
                return await _productExportService.ExportProduct(_jsonService.Deserialize<NavireoGetStockItemForExportSettings>(settingsJson));
            case WorkerCommands.GetStockItemsForExport:
                return await _productExportService.ExportProducts(_jsonService.Deserialize<NavireoGetStockItemsForExportSettings>(settingsJson));
            case WorkerCommands.CreateMMDocument:
                return await _mmDocumentCreationService.CreateDocument(_jsonService.Deserialize<NavireoCreateMMDocument>(settingsJson));
            // Names with no case, which include UpdateSale, ProcessVerifiedSale,
            // ProcessReconciledPurchase, ProcessImportedParcels and CreateRwPwDocument, throw here
            // before settingsJson is read.
            default:
                throw new NotSupportedException($"Unknown command {command}");
        }
    }
}
