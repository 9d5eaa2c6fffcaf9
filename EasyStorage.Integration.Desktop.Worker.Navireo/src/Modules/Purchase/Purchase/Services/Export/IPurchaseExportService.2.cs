/*
 * Contract for turning purchase export settings into a list of import entities, each carrying a
 * PurchaseImportEntityReference, returned asynchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using EasyStorage.Integration.Common.Modules.Purchase.Purchase;
using EasyStorage.Integration.Common.Shared.ImportEntity;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.Navireo;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Purchase.Purchase.Services.Export;

public interface IPurchaseExportService
{
    Task<List<IImportEntity<PurchaseImportEntityReference>>> ExportPurchasesProducts(NavireoGetPurchasesForExportSettings settings);
}
