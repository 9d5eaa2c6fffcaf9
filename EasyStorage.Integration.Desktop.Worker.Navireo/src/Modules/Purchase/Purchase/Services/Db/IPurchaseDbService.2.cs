/*
 * Contract for reading purchase documents with their product rows. The read takes a connection
 * string, two text values, one export flag each for PZ, PW, MM and ZD documents, and a maximum
 * result count. The contract also exposes the document types it treats as commercial.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dapper;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Purchase.Purchase.Models;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Stock.Product.Models;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Purchase.Purchase.Services.Db;

public interface IPurchaseDbService
{
    Task<List<PurchaseWithProductDbModel>> GetWithProducts(string connectionString, string wmsActionText, string sendToWmsText, bool exportPzDocuments, bool exportPwDocuments, bool exportMmDocuments, bool exportZdDocuments, int maxResults);
    List<NavireoDocumentType> GetCommercialDocumentTypes();
}
