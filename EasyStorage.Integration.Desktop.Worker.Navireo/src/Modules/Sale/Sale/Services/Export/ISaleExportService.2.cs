/*
 * Contract for turning sale export settings into a list of import entities, each carrying a
 * SaleImportEntityReference, returned asynchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using EasyStorage.Integration.Common.Modules.Sale.Sale;
using EasyStorage.Integration.Common.Shared.ImportEntity;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.Navireo;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Sale.Sale.Services.Export;

public interface ISaleExportService
{
    Task<List<IImportEntity<SaleImportEntityReference>>> ExportSalesWithProducts(NavireoGetSalesForExportSettings settings);
}
