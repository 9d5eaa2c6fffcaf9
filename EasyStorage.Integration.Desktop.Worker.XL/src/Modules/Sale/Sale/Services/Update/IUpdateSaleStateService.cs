/*
 * Contract for an asynchronous sale-state update driven by XL settings, returning a success flag.
 */
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.XL;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Services.Update;

public interface IUpdateSaleStateService
{
    Task<bool> UpdateStateFromSql(XLUpdateSaleStateSettings settings);
}
