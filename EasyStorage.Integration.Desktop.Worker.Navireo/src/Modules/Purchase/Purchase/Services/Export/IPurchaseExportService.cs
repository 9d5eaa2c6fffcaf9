/*
 * Asynchronously turns purchase export settings into a list of import entities, each referencing a
 * purchase.
 */
using EasyStorage.Integration.Common.Modules.Purchase.Purchase;
using EasyStorage.Integration.Common.Shared.ImportEntity;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.Navireo;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Purchase.Purchase.Services.Export
{
    public interface IPurchaseExportService
    {
        Task<List<IImportEntity<PurchaseImportEntityReference>>> ExportPurchasesProducts(NavireoGetPurchasesForExportSettings settings);
    }
}
