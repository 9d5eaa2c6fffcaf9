/*
 * Dispatches a PcMarket worker command, named by a WorkerCommands constant, to the service that
 * performs it. Run matches the command string and deserializes the settings JSON into the settings
 * type that command expects. It then awaits the service and returns its result as object. All the
 * services and the JSON helper arrive through the constructor.
 */
using EasyStorage.Integration.Common.Infrastructure;
using EasyStorage.Integration.Desktop.Worker.Common.Messages;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.PcMarket;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.PcMarket;
using EasyStorage.Integration.Desktop.Worker.PcMarket.Modules.Configuration;
using EasyStorage.Integration.Desktop.Worker.PcMarket.Modules.Purchase.Purchase.Services.Export;
using EasyStorage.Integration.Desktop.Worker.PcMarket.Modules.Purchase.Purchase.Services.Update;
using EasyStorage.Integration.Desktop.Worker.PcMarket.Modules.Sale.Sale.Services.Export;

namespace EasyStorage.Integration.Desktop.Worker.PcMarket.Infrastructure.Commands;

/// <summary>
/// Hands a command from the driver to the service that does it, with the command's settings.
/// </summary>
public class WorkerCommandService
{
    private readonly CheckConnectionService _checkConnectionService;
    private readonly PurchaseExportService _purchaseExportService;
    private readonly UpdatePurchaseStateService _updatePurchaseStateService;
    private readonly SaleExportService _saleExportService;
    private readonly WorkerInputOutputJsonService _jsonService;

    public WorkerCommandService(
        CheckConnectionService checkConnectionService,
        PurchaseExportService purchaseExportService,
        UpdatePurchaseStateService updatePurchaseStateService,
        SaleExportService saleExportService,
        WorkerInputOutputJsonService jsonService)
    {
        _checkConnectionService = checkConnectionService;
        _purchaseExportService = purchaseExportService;
        _updatePurchaseStateService = updatePurchaseStateService;
        _saleExportService = saleExportService;
        _jsonService = jsonService;
    }

    /// <summary>
    /// A switch on a string matches exactly, including case. The settings JSON is parsed only after
    /// a command is recognised, so an unknown command never touches it.
    /// </summary>
    public async Task<object> Run(string command, string settingsJson)
    {
        switch (command)
        {
            case WorkerCommands.CheckConnection:
                // Each case returns the service's awaited result as object. The settings type must
                // match the JSON that the caller sent for that command.
                return await _checkConnectionService.CheckConnection(_jsonService.Deserialize<CheckConnectionSettings>(settingsJson));
            case WorkerCommands.GetPurchasesForExport:
                return await _purchaseExportService.ExportPurchasesProducts(_jsonService.Deserialize<PcMarketGetPurchasesForExportSettings>(settingsJson));
            case WorkerCommands.UpdatePurchaseState:
                return await _updatePurchaseStateService.UpdateState(_jsonService.Deserialize<PcMarketUpdatePurchaseStateSettings>(settingsJson));
            case WorkerCommands.GetSalesForExport:
                // Sale export goes through SaleExportService with PcMarket sale settings, under
                // the method name ExportPurchasesProducts.
                return await _saleExportService.ExportPurchasesProducts(_jsonService.Deserialize<PcMarketGetSalesForExportSettings>(settingsJson));
            default:
                // Any command that is not listed throws NotSupportedException naming the command,
                // instead of returning a result.
                throw new NotSupportedException($"Unknown command {command}");
        }
    }
}
