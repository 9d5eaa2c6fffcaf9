/*
 * Updates a purchase document's stored state by passing the connection string, document id, number
 * and state from the settings to PurchaseDbService.UpdateEsState. The boolean from that call is
 * returned unchanged.
 */
namespace EasyStorage.Integration.Desktop.Worker.PcMarket.Modules.Purchase.Purchase.Services.Update;

using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.PcMarket;
using EasyStorage.Integration.Desktop.Worker.PcMarket.Modules.Purchase.Purchase.Services.Db;

public class UpdatePurchaseStateService
{
    private readonly PurchaseDbService _purchaseDbService;

    public UpdatePurchaseStateService(
        PurchaseDbService purchaseDbService)
    {
        _purchaseDbService = purchaseDbService;
    }

    /// <summary>
    /// No checks or conversion happen here, so the meaning of the returned flag is set by
    /// PurchaseDbService.
    /// </summary>
    public async Task<bool> UpdateState(
        PcMarketUpdatePurchaseStateSettings settings)
    {
        var result = await _purchaseDbService.UpdateEsState(
            settings.ConnectionString,
            settings.PurchaseDocumentId,
            settings.EsPurchaseNumber,
            settings.EsPurchaseState);

        return result;
    }
}
