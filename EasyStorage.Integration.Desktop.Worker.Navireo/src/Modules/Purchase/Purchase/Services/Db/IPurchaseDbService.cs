/*
 * Reads purchase documents with their products, filtered by two text values and by export flags
 * for PZ, PW, MM and ZD, and capped at maxResults. It also lists the commercial document types.
 */
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Purchase.Purchase.Models;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Purchase.Purchase.Services.Db
{
    public interface IPurchaseDbService
    {
        Task<List<PurchaseWithProductDbModel>> GetWithProducts(string connectionString, string wmsActionText, string sendToWmsText, bool exportPzDocuments, bool exportPwDocuments, bool exportMmDocuments, bool exportZdDocuments, int maxResults);
        List<NavireoDocumentType> GetCommercialDocumentTypes();

    }
}
