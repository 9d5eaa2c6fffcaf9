/*
 * Dispatches a worker command name to the Subiekt service that carries it out. Run matches the
 * name against the WorkerCommands constants. It then deserializes the settings json, through
 * WorkerInputOutputJsonService, into the settings type that command's service takes. Finally it
 * awaits the service and returns the result as an object. All services and the json service come
 * in through the constructor and are held for the instance's lifetime.
 */
using EasyStorage.Integration.Common.Infrastructure;
using EasyStorage.Integration.Desktop.Worker.Common.Messages;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.Subiekt;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.Subiekt;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.Subiekt.UpdateSaleSettings;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Stock.Subiekt;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.Subiekt.MM;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Configuration;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Purchase.Purchase.Services.Export;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Purchase.Purchase.Services.Update;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Sale.Sale.Services.EventProcessing.Control;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Sale.Sale.Services.Export;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Sale.Sale.Services.Update;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Stock.Services.Export;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Warehouse.Documents.Services.MM;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Commands;

/// <summary>
/// Hands a command from the driver to the service that does it, with the command's settings.
/// UpdateSale's settings name their kind with the "$type" of the worker's json.
/// </summary>
public class WorkerCommandService
{
    /// <summary>
    /// There is one field per command target plus the json service, and each field is assigned only
    /// in the constructor.
    /// </summary>
    private readonly CheckConnectionService _checkConnectionService;
    private readonly SaleExportService _saleExportService;
    private readonly UpdateSaleStateService _updateSaleStateService;
    private readonly UpdateSaleService _updateSaleService;
    private readonly ProcessVerifiedSaleService _processVerifiedSaleService;
    private readonly PurchaseExportService _purchaseExportService;
    private readonly UpdatePurchaseStateService _updatePurchaseStateService;
    private readonly StockExportService _stockExportService;
    private readonly MMDocumentCreationService _mmDocumentCreationService;
    private readonly WorkerInputOutputJsonService _jsonService;

    public WorkerCommandService(
        CheckConnectionService checkConnectionService,
        SaleExportService saleExportService,
        UpdateSaleStateService updateSaleStateService,
        UpdateSaleService updateSaleService,
        ProcessVerifiedSaleService processVerifiedSaleService,
        PurchaseExportService purchaseExportService,
        UpdatePurchaseStateService updatePurchaseStateService,
        StockExportService stockExportService,
        MMDocumentCreationService mmDocumentCreationService,
        WorkerInputOutputJsonService jsonService)
    {
        _checkConnectionService = checkConnectionService;
        _saleExportService = saleExportService;
        _updateSaleStateService = updateSaleStateService;
        _updateSaleService = updateSaleService;
        _processVerifiedSaleService = processVerifiedSaleService;
        _purchaseExportService = purchaseExportService;
        _updatePurchaseStateService = updatePurchaseStateService;
        _stockExportService = stockExportService;
        _mmDocumentCreationService = mmDocumentCreationService;
        _jsonService = jsonService;
    }

    /// <summary>
    /// The switch compares command with ordinal, case-sensitive equality, so a name that differs
    /// only in case falls through to the default. Deserialization happens inside each case, so bad
    /// settings json throws before the service is called. Nothing is caught here, so service errors
    /// reach the caller unchanged.
    /// </summary>
    public async Task<object> Run(string command, string settingsJson)
    {
        switch (command)
        {
            case WorkerCommands.CheckConnection:
                // CheckConnectionService catches both of its checks, so this case returns a
                // response message even when the database and sfera are both unreachable.
                return await _checkConnectionService.CheckConnection(_jsonService.Deserialize<CheckConnectionSettings>(settingsJson));
            case WorkerCommands.GetSalesForExport:
                return await _saleExportService.ExportSalesWithProducts(_jsonService.Deserialize<SubiektGetSalesForExportSettings>(settingsJson));
            case WorkerCommands.UpdateSaleState:
                return await _updateSaleStateService.UpdateState(_jsonService.Deserialize<SubiektUpdateSaleStateSettings>(settingsJson));
            case WorkerCommands.UpdateSale:
                // UpdateSaleState and UpdateSale both reach a method named UpdateState, but on
                // different services with different settings types.
                return await _updateSaleService.UpdateState(_jsonService.Deserialize<SubiektUpdateSaleSettingsBase>(settingsJson));
            case WorkerCommands.ProcessVerifiedSale:
                return await _processVerifiedSaleService.ProcessVerifiedSale(_jsonService.Deserialize<SubiektProcessVerifiedSaleSettings>(settingsJson));
            case WorkerCommands.GetPurchasesForExport:
                return await _purchaseExportService.ExportPurchasesProducts(_jsonService.Deserialize<SubiektGetPurchasesForExportSettings>(settingsJson));
            case WorkerCommands.UpdatePurchaseState:
                return await _updatePurchaseStateService.UpdateState(_jsonService.Deserialize<SubiektUpdatePurchaseStateSettings>(settingsJson));
            case WorkerCommands.GetStockItemsForExport:
                return await _stockExportService.ExportStock(_jsonService.Deserialize<SubiektGetStockItemsForExportSettings>(settingsJson));
            case WorkerCommands.CreateMMDocument:
                return await _mmDocumentCreationService.CreateDocument(_jsonService.Deserialize<SubiektCreateMMDocument>(settingsJson));
            // A null or unrecognized command ends here with a NotSupportedException naming the
            // command.
            default:
                throw new NotSupportedException($"Unknown command {command}");
        }
    }
}
