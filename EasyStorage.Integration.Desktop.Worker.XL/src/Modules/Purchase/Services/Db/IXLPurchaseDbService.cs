/*
 * Declares two purchase database contracts: one reads a document's info by id and reference type,
 * the other writes the EasyStorage purchase number, state and WMS texts back to a document.
 */
using System.Threading.Tasks;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Models;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Services.Db;

public interface IPurchaseDbService
{
    Task<PurchaseInfoModel> GetDocumentInfo(string connectionString, int docId, string docReferenceType);
}

public interface IPurchaseUpdateDbService
{
    Task<bool> UpdateESState(string connectionString, int purchaseDocumentId, string documentReferenceType,
        string esPurchaseNumber, EasyStorage.Common.Modules.Purchase.Purchase.PurchaseState esPurchaseState, string wmsActionText, string wmsNumberText,
        string wmsStateText);
}
