/*
 * Contract for an asynchronous purchase-state update driven by XL settings, reporting success as a
 * bool.
 */
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.XL;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Services.Update;

public interface IUpdatePurchaseStateService
{
    Task<bool> UpdateStateFromSql(XLUpdatePurchaseStateSettings settings);
}
