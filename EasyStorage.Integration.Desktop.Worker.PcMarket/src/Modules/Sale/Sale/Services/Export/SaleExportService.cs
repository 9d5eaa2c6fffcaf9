/*
 * Turns joined sale and product rows from the PcMarket database into a list of sale import
 * entities. Rows are grouped per sale reference, and each group becomes one SaleImport that
 * carries a customer, a warehouse and one product line per row. Any exception while building a
 * group becomes an error entity for that sale, so the remaining sales are still produced.
 */
namespace EasyStorage.Integration.Desktop.Worker.PcMarket.Modules.Sale.Sale.Services.Export;

using EasyStorage.Integration.Common.Modules.Sale.Customer;
using EasyStorage.Integration.Common.Modules.Sale.Sale;
using EasyStorage.Integration.Common.Modules.Warehouse.Warehouse;
using EasyStorage.Integration.Common.Shared.ImportEntity;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.PcMarket;
using EasyStorage.Integration.Desktop.Worker.PcMarket.Modules.Sale.Sale.Services.Db;

public class SaleExportService
{
    private readonly SaleDbService _saleDbService;

    public SaleExportService(
        SaleDbService saleDbService)
    {
        _saleDbService = saleDbService;
    }

    public async Task<List<IImportEntity<SaleImportEntityReference>>> ExportPurchasesProducts(
        PcMarketGetSalesForExportSettings settings)
    {
        // The text, the product groups to ignore and MaxResults go to the query unchanged. Any
        // filtering or limits on them happen in SaleDbService.
        var saleResults = await _saleDbService.GetWithProducts(
            settings.ConnectionString,
            settings.SendToWmsText,
            settings.ImportProductsGroupsToIgnore,
            settings.MaxResults);

        // Groups are ordered by reference in ascending order, so the output order does not depend
        // on the row order returned by the query.
        var result = saleResults
            .GroupBy(s => new
            {
                s.Reference
            })
            .OrderBy(s => s.Key.Reference)
            .Select(s =>
            {
                // This is declared outside the try so the error entity can include the sale
                // number. If the exception happens before the number is read, it stays null.
                string? number = null;

                try
                {
                    // A group from GroupBy always has at least one row, so First does not throw
                    // here.
                    var sale = s.First();

                    number = sale.Number;

                    // The customer code and name use the invoice values when they are present and
                    // the shipping values otherwise. The address fields are split into an invoice
                    // set and a shipping set.
                    var customerImport = new CustomerImport(
                        sale.InvoiceCustomerCode ?? sale.ShippingCustomerCode,
                        sale.InvoiceCustomerName ?? sale.ShippingCustomerName,
                        null,
                        null,
                        null,
                        sale.InvoiceCustomerName,
                        null,
                        null,
                        sale.InvoiceCustomerTaxId,
                        sale.InvoiceCustomerCountryIsoCode,
                        sale.InvoiceCustomerCity,
                        sale.InvoiceCustomerStreet,
                        sale.InvoiceCustomerPostCode,
                        sale.ShippingCustomerName,
                        null,
                        null,
                        sale.ShippingCustomerCountryIsoCode,
                        sale.ShippingCustomerCity,
                        sale.ShippingCustomerStreet,
                        sale.ShippingCustomerPostCode,
                        null,
                        null);
                    var saleReference = new SaleImportEntityReference(s.Key.Reference.ToString(), number, null);
                    // The same customerImport object is passed for both customer arguments.
                    var importSale = new SaleImport(
                        saleReference,
                        sale.Number,
                        sale.CreateDate,
                        null,
                        sale.Comment,
                        null,
                        SaleTypeImport.SalesSale,
                        [
                            new WarehouseImport(sale.WarehouseReference, sale.WarehouseReference),
                        ],
                        customerImport,
                        customerImport,
                        s.Select(pr => new SaleProductImport(pr.ProductId, pr.ProductBarcode, pr.ProductCode, pr.ProductQuantity, null, null)).OfType<ISaleStockItemImport>().ToList(),
                        null,
                        new SaleSourceTypeImport("pcmarket", "pcmarket"),
                        null,
                        null,
                        null,
                        null,
                        false,
                        false);

                    // The cast gives both the success path and the catch path the same return
                    // type, so Select infers IImportEntity.
                    return new ImportEntity<SaleImportEntityReference, ISaleImport>(
                        saleReference,
                        importSale
                    ) as IImportEntity<SaleImportEntityReference>;
                }
                catch (Exception ex)
                {
                    return new ImportEntityError<SaleImportEntityReference, ISaleImport>(
                        new SaleImportEntityReference(s.Key.Reference.ToString(), number, null),
                        ex);
                }
            })
            .ToList();

        // ToList runs the query at once, so every group has been built or turned into an error
        // before the method returns.
        return result;
    }
}
