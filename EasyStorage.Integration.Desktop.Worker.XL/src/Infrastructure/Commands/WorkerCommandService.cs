/*
 * Maps each command name to one XL service call. The settings JSON is deserialized into that
 * command's own XL settings type, and the service's result is returned typed as object. Eleven
 * commands are known; any other name, null included, throws NotSupportedException. The class holds
 * only the injected services and the JSON service, so Run keeps no state between calls.
 */
using EasyStorage.Integration.Common.Infrastructure;
using EasyStorage.Integration.Desktop.Worker.Common.Messages;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration.XL;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Dispatch.Parcel.Xl;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.XL;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.XL;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Stock.XL;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.XL.MM;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.XL.RwPw;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Configuration;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Services.EventProcessing.Purchase;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Services.Export;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Services.Update;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Services.EventProcessing.Control;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Services.EventProcessing.Parcel;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Services.Export;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Services.Update;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Stock.Services.Export;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Warehouse.Documents.Services.MM;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Warehouse.Documents.Services.RwPw;

namespace EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Commands;

/// <summary>
/// Hands a command from the driver to the service that does it, with the command's settings.
/// </summary>
public class WorkerCommandService
{
    /// <summary>
    /// Each service field is used by exactly one case of Run.
    /// </summary>
    private readonly CheckConnectionService _checkConnectionService;
    private readonly StockExportService _stockExportService;
    private readonly SaleExportService _saleExportService;
    private readonly PurchaseExportService _purchaseExportService;
    private readonly UpdateSaleStateService _updateSaleStateService;
    private readonly UpdatePurchaseStateService _updatePurchaseStateService;
    private readonly ProcessReconciledPurchaseService _processReconciledPurchaseService;
    private readonly ProcessVerifiedSaleService _processVerifiedSaleService;
    private readonly ProcessImportedParcelsService _processImportedParcelsService;
    private readonly MMDocumentCreationService _mmDocumentCreationService;
    private readonly RwPwDocumentCreationService _rwPwDocumentCreationService;
    /// <summary>
    /// Shared by every branch of Run to turn the settings JSON into the command's settings type.
    /// </summary>
    private readonly WorkerInputOutputJsonService _jsonService;

    /// <summary>
    /// All twelve dependencies are stored as given, without null checks.
    /// </summary>
    public WorkerCommandService(
        CheckConnectionService checkConnectionService,
        StockExportService stockExportService,
        SaleExportService saleExportService,
        PurchaseExportService purchaseExportService,
        UpdateSaleStateService updateSaleStateService,
        UpdatePurchaseStateService updatePurchaseStateService,
        ProcessReconciledPurchaseService processReconciledPurchaseService,
        ProcessVerifiedSaleService processVerifiedSaleService,
        ProcessImportedParcelsService processImportedParcelsService,
        MMDocumentCreationService mmDocumentCreationService,
        RwPwDocumentCreationService rwPwDocumentCreationService,
        WorkerInputOutputJsonService jsonService)
    {
        _checkConnectionService = checkConnectionService;
        _stockExportService = stockExportService;
        _saleExportService = saleExportService;
        _purchaseExportService = purchaseExportService;
        _updateSaleStateService = updateSaleStateService;
        _updatePurchaseStateService = updatePurchaseStateService;
        _processReconciledPurchaseService = processReconciledPurchaseService;
        _processVerifiedSaleService = processVerifiedSaleService;
        _processImportedParcelsService = processImportedParcelsService;
        _mmDocumentCreationService = mmDocumentCreationService;
        _rwPwDocumentCreationService = rwPwDocumentCreationService;
        _jsonService = jsonService;
    }

    /// <summary>
    /// A string switch uses ordinal, case-sensitive equality, so the name must match the
    /// WorkerCommands constant exactly. Settings are deserialized only inside the matching branch,
    /// so the JSON is read as exactly one type.
    /// </summary>
    public async Task<object> Run(string command, string settingsJson)
    {
        switch (command)
        {
            case WorkerCommands.CheckConnection:
                // Each branch awaits its service, so an exception from the deserializer or the
                // service reaches the caller of Run.
                return await _checkConnectionService.CheckConnection(_jsonService.Deserialize<CheckXLConnectionSettings>(settingsJson));
            case WorkerCommands.GetStockItemsForExport:
                // The three export commands differ only in their settings type and service, and
                // each returns what its export method yields.
                return await _stockExportService.ExportStock(_jsonService.Deserialize<XLGetStockItemsForExportSettings>(settingsJson));
            case WorkerCommands.GetSalesForExport:
                return await _saleExportService.ExportSalesProducts(_jsonService.Deserialize<XLGetSalesForExportSettings>(settingsJson));
            case WorkerCommands.GetPurchasesForExport:
                return await _purchaseExportService.ExportPurchasesProducts(_jsonService.Deserialize<XLGetPurchasesForExportSettings>(settingsJson));
            case WorkerCommands.UpdateSaleState:
                // Sale and purchase state updates each go through the UpdateStateFromSql method of
                // their own service.
                return await _updateSaleStateService.UpdateStateFromSql(_jsonService.Deserialize<XLUpdateSaleStateSettings>(settingsJson));
            case WorkerCommands.UpdatePurchaseState:
                return await _updatePurchaseStateService.UpdateStateFromSql(_jsonService.Deserialize<XLUpdatePurchaseStateSettings>(settingsJson));
            case WorkerCommands.ProcessReconciledPurchase:
                return await _processReconciledPurchaseService.CloseDocument(_jsonService.Deserialize<XLProcessReconciledPurchaseSettings>(settingsJson));
            case WorkerCommands.ProcessVerifiedSale:
                return await _processVerifiedSaleService.ProcessVerifiedSale(_jsonService.Deserialize<XLProcessVerifiedSaleSettings>(settingsJson));
            case WorkerCommands.ProcessImportedParcels:
                return await _processImportedParcelsService.Process(_jsonService.Deserialize<XlProcessImportedParcelsSettings>(settingsJson));
            case WorkerCommands.CreateMMDocument:
                // MM and RwPw creation deserialize whole document requests, XLCreateMMDocument and
                // XLCreateRwPwDocument, rather than settings types.
                return await _mmDocumentCreationService.CreateDocument(_jsonService.Deserialize<XLCreateMMDocument>(settingsJson));
            case WorkerCommands.CreateRwPwDocument:
                return await _rwPwDocumentCreationService.CreateDocument(_jsonService.Deserialize<XLCreateRwPwDocument>(settingsJson));
            default:
                // The message carries the unknown name, as in "Unknown command Foo"; a null name
                // leaves nothing after "Unknown command ".
                throw new NotSupportedException($"Unknown command {command}");
        }
    }
}
