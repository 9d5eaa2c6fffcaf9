/*
 * Contract for asynchronously reading a sale document's info, given its id and its number.
 */
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Models;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Services.Db;

public interface ISaleDbService
{
    Task<SaleInfoModel> GetDocumentInfo(string connectionString, int docId, string docNumber);
}
