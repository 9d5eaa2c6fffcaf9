/*
 * Turns product rows from ProductDbService into product import entities. ExportProducts reads one
 * page, or the given exact ids, and regroups the join rows into one product each. For each product
 * it picks the main barcode, producer name, weight in grams, product group and additional
 * barcodes. Products with a blank code or name are dropped. A product whose building throws
 * becomes an error entity carrying its id and code, so one bad product does not stop the page.
 */
using System.Linq;
using EasyStorage.Common.Infrastructure.Optional;
using EasyStorage.Integration.Common.Modules.Stock.Product;
using EasyStorage.Integration.Common.Modules.Stock.ProductGroup;
using EasyStorage.Integration.Common.Modules.Stock.Shared;
using EasyStorage.Integration.Common.Shared.ImportEntity;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Stock.Product.Models;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Stock.Product.Services.Db;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Stock.Product.Services.Export
{
    public class ProductExportService
    {
        private readonly ProductDbService _productDbService;

        public ProductExportService(
            ProductDbService productDbService)
        {
            _productDbService = productDbService;
        }


        /// <summary>
        /// The offset is pageNumber times pageSize, so page 3 of size 100 skips 300 product ids.
        /// With exact ids, the same offset is applied inside each batch of ids.
        /// </summary>
        public async Task<List<IImportEntity<StockItemImportEntityReference>>> ExportProducts(
            string connectionString,
            int pageNumber,
            int pageSize,
            int lastImportedProductId,
            string wmsProductSetAsProductAttributeName,
            string wmsProductSetAsProductAttributeValue,
            DateTime lastImportWithUpdateDateTime,
            List<int> exactProductIds)
        {
            //Get db products
            var products = await _productDbService
                .Get(connectionString, pageNumber * pageSize, pageSize, lastImportedProductId, wmsProductSetAsProductAttributeName, wmsProductSetAsProductAttributeValue, lastImportWithUpdateDateTime, exactProductIds);

            // The query returns one row per barcode/description/group join combination, so rows
            // are grouped back into one product by id, code and name.
            var importProducts = products
                .GroupBy(p => new { p.Twr_GIDNumer, p.Twr_Kod, p.Twr_Nazwa })
                .ToList()
                .Where(p => !string.IsNullOrWhiteSpace(p.Key.Twr_Kod) && !string.IsNullOrWhiteSpace(p.Key.Twr_Nazwa))
                .Select(p =>
                {
                    // Products with a blank code or name were filtered out above without any error
                    // entity. From here on, a thrown exception becomes an error entity for this
                    // product.
                    try
                    {
                        // Never null here: a group always holds at least one row.
                        var prod = p.FirstOrDefault();

                        // The EAN on the product card wins; otherwise the barcode from the first
                        // joined row is used, so that choice depends on row order.
                        var mainBarcode = !string.IsNullOrWhiteSpace(prod.Twr_Ean) ? prod.Twr_Ean : prod.TwK_Kod;

                        // When the first name part is set, the producer is the three name parts
                        // joined with spaces and trimmed at the end, so "North", "Trade" and ""
                        // give "North Trade"; otherwise it is the acronym. Weight is sent in
                        // grams, with "mm" as the dimension unit and no dimensions. The group
                        // comes from the first row with a non-blank group code. Additional
                        // barcodes are the distinct non-empty codes other than the main barcode.
                        return new ImportEntity<StockItemImportEntityReference, IProductImport>(
                            new StockItemImportEntityReference(p.Key.Twr_GIDNumer.ToString(), mainBarcode, p.Key.Twr_Kod),
                            new ProductImport(
                                p.Key.Twr_GIDNumer.ToString(),
                                p.Key.Twr_Kod,
                                p.Key.Twr_Nazwa,
                                mainBarcode,
                                prod.TwO_Opis,
                                !string.IsNullOrEmpty(prod.Knt_Nazwa1)
                                    ? $"{prod.Knt_Nazwa1} {prod.Knt_Nazwa2} {prod.Knt_Nazwa3}".TrimEnd()
                                    : prod.Knt_Akronim,
                                GetWeightInGrams(p.FirstOrDefault()),
                                "g",
                                "mm",
                                Optional<decimal>.Undefined(),
                                Optional<decimal>.Undefined(),
                                Optional<decimal>.Undefined(),
                                prod.Twr_Jm,
                                p.Any(g => !string.IsNullOrWhiteSpace(g.TwG_Kod)) ? GetProductGroupImport(p.First(g => !string.IsNullOrWhiteSpace(g.TwG_Kod))) : null,
                                null,
                                p.Where(prod => !string.IsNullOrEmpty(prod.TwK_Kod) && prod.TwK_Kod != mainBarcode)
                                    .GroupBy(b => b.TwK_Kod)
                                    .Select(b => new ProductAdditionalBarcodeImport(b.Key, default))
                                    .OfType<IProductAdditionalBarcodeImport>()
                                    .ToList(),
                                null,
                                null
                            )) as IImportEntity<StockItemImportEntityReference>;
                    }
                    catch (Exception e)
                    {
                        // The error reference carries no barcode, because the main barcode may not
                        // have been computed.
                        return new ImportEntityError<StockItemImportEntityReference, IProductImport>(
                            new StockItemImportEntityReference(p.Key.Twr_GIDNumer.ToString(), null, p.Key.Twr_Kod), e);
                    }
                })
                .ToList();

            // Error entities stay in the list next to successful ones, in the order of the grouped
            // rows.
            return importProducts;
        }

        private ProductGroupImport GetProductGroupImport(ProductWithAdditionalBarcodeDbModel productWithAdditionalBarcodeDbModel)
        {
            // TwG_Nazwa holds the full group path built by the category query, not only the
            // group's own name.
            return new ProductGroupImport(productWithAdditionalBarcodeDbModel.TwG_Kod, productWithAdditionalBarcodeDbModel.TwG_Nazwa);
        }

        /// <summary>
        /// Converts the gross weight to grams by its unit name, for example 2.5 with "Kg" gives
        /// 2500. Unknown unit names pass the value through unchanged.
        /// </summary>
        private decimal GetWeightInGrams(ProductWithAdditionalBarcodeDbModel productWithAdditionalBarcodeDbModel)
        {
            // The unit name is matched exactly and case-sensitively, so "kg" falls to the default
            // and stays unconverted.
            switch (productWithAdditionalBarcodeDbModel.Twr_WJmBrutto)
            {
                case "Gram":
                    return productWithAdditionalBarcodeDbModel.Twr_WagaBrutto;
                case "Kg":
                    return productWithAdditionalBarcodeDbModel.Twr_WagaBrutto * 1000;
                case "Dkg":
                    // One dekagram is 10 grams, so 3 Dkg gives 30.
                    return productWithAdditionalBarcodeDbModel.Twr_WagaBrutto * 10;
                case "Tona":
                    // One tonne is 1,000,000 grams, so 0.5 Tona gives 500000.
                    return productWithAdditionalBarcodeDbModel.Twr_WagaBrutto * 1000000;
                default:
                    return productWithAdditionalBarcodeDbModel.Twr_WagaBrutto;
            }
        }
    }
}
