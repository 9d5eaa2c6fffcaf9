/*
 * Asynchronously turns sale export settings into a list of import entities, each referencing a
 * sale and its products.
 */
using EasyStorage.Integration.Common.Modules.Sale.Sale;
using EasyStorage.Integration.Common.Shared.ImportEntity;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.Navireo;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Consts;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Sale.Sale.Services.Export
{
    public interface ISaleExportService
    {
        Task<List<IImportEntity<SaleImportEntityReference>>> ExportSalesWithProducts(NavireoGetSalesForExportSettings settings);
    }
}
