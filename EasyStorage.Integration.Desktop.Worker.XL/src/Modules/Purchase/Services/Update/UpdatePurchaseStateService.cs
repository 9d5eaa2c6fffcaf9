/*
 * Writes a purchase document's state into the XL database and, for "Pm" documents that reach a
 * completed state, also stamps a reconciliation date. Both writes run inside one read-committed
 * transaction scope. UpdateStateFromSql takes every value from the settings message and calls the
 * purchase update service first and the warehouse document service second. It then completes the
 * scope and returns the result of the last write it made.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.Transactions;
using EasyStorage.Common.Modules.Purchase.Purchase;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.XL;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Services.Db;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Services.Db.WarehouseDocument;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Services.Update;

public class UpdatePurchaseStateService : IUpdatePurchaseStateService
{
    private readonly IPurchaseUpdateDbService _purchaseUpdateDbService;

    private readonly WarehouseDocumentUpdateDbService _warehouseDocumentUpdateDbService;

    private readonly ITransactionScopeService _transactionScopeService;

    public UpdatePurchaseStateService(IPurchaseUpdateDbService purchaseUpdateDbService, WarehouseDocumentUpdateDbService warehouseDocumentUpdateDbService, ITransactionScopeService transactionScopeService)
    {
        _purchaseUpdateDbService = purchaseUpdateDbService;
        _warehouseDocumentUpdateDbService = warehouseDocumentUpdateDbService;
        _transactionScopeService = transactionScopeService;
    }

    public async Task<bool> UpdateStateFromSql(XLUpdatePurchaseStateSettings settings)
    {
        using ITransactionScope transaction = _transactionScopeService.CreateReadCommitted(false);
        // If the reconciliation branch below runs, this value is replaced by
        // SetReconciliationDate's result, so a false from this write goes unreported when the
        // second write returns true.
        bool resultValue = await _purchaseUpdateDbService.UpdateESState(settings.ConnectionString, settings.DocumentId, settings.DocumentReferenceType, settings.EsPurchaseNumber, settings.EsPurchaseState, settings.WmsActionText, settings.WmsNumberText, settings.WmsStateText);
        // All four conditions must hold. For example, a "Pm" document moving to Completed with the
        // flag set and a date present gets the date, while the same document moving to any other
        // state does not.
        if (settings.DocumentReferenceType == "Pm" && settings.SetPmDocumentReconciliationDate && settings.PurchaseReconciliationDateUtc.HasValue && (settings.EsPurchaseState == PurchaseState.CompletedPartially || settings.EsPurchaseState == PurchaseState.Completed))
        {
            resultValue = await _warehouseDocumentUpdateDbService.SetReconciliationDate(settings.ConnectionString, settings.DocumentId, settings.PurchaseReconciliationDateUtc.Value);
        }
        // Complete runs whether the result is true or false; only an exception from either await
        // skips it, so the scope is disposed without being completed.
        transaction.Complete();
        return resultValue;
    }
}
