/*
 * Contract for an asynchronous write of a sale document's state and related text fields, returning
 * whether it succeeded.
 */
using EasyStorage.Common.Modules.Sale.Sale;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Services.Db;

public interface ISaleUpdateDbService
{
    Task<bool> UpdateESState(string connectionString, int docId, string saleReferenceType, string saleNumber, SaleState saleState, string wmsActionText, string wmsNumberText, string wmsStateText);
}
