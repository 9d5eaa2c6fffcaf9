/*
 * Reads one page of product rows through ProductDbService and folds them into one product import
 * entity per product. A product appears in several rows, one per additional barcode, so the rows
 * are grouped on every product column and each group's non-empty kk_Kod values become its barcode
 * list. Width, height and depth arrive as own-field text and go through GetSize. The mass unit is
 * always "kg", and every product gets the same configured default size unit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.Optional;
using EasyStorage.Integration.Common.Modules.Stock.Product;
using EasyStorage.Integration.Common.Modules.Stock.ProductGroup;
using EasyStorage.Integration.Common.Modules.Stock.Shared;
using EasyStorage.Integration.Common.Shared.ImportEntity;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Stock.Product.Models;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Stock.Product.Services.Db;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Stock.Product.Services.Export
{
    public class ProductExportService
    {
        private readonly ProductDbService _productDbService;

        public ProductExportService(ProductDbService productDbService)
        {
            _productDbService = productDbService;
        }
        /// <summary>
        /// The arguments pass straight to ProductDbService.Get, except the page number, which
        /// becomes a row offset. ProductSetExportService calls this with page 0, size int.MaxValue
        /// and the component ids in exactProductsIds.
        /// </summary>
        internal async Task<IEnumerable<IImportEntity<StockItemImportEntityReference>>> ExportProducts(
            string connectionString,
            int pageNumber,
            int pageSize,
            int lastImportedProductId,
            string wmsProductSetAsProductOwnFieldName,
            string wmsProductSetAsProductOwnFieldValue,
            string productCommentOwnFieldName,
            List<int> exactProductsIds,
            string wmsProductWidthOwnFieldName,
            string wmsProductHeightOwnFieldName,
            string wmsProductDepthOwnFieldName,
            int? defaultSizeMeasurementUnitId)
        {
            // The offset is pageNumber * pageSize: page 3 of 100 skips 300 rows, and page 0 skips
            // none whatever the size.
            var products = await _productDbService.Get(
                connectionString, 
                pageNumber * pageSize, pageSize, 
                lastImportedProductId, 
                wmsProductSetAsProductOwnFieldName, 
                wmsProductSetAsProductOwnFieldValue, 
                productCommentOwnFieldName, 
                exactProductsIds,
                wmsProductWidthOwnFieldName,
                wmsProductHeightOwnFieldName,
                wmsProductDepthOwnFieldName);
            
            // Anonymous-type keys compare all their members by value, and kk_Kod is left out of
            // the key. Rows that differ only in barcode therefore share a group. A row that
            // differs in any listed column, such as the comment, starts a separate group and so a
            // separate entity.
            var groupedTransientProducts = products
                .GroupBy(p => new
                {
                    p.tw_Id,
                    p.tw_Symbol,
                    p.tw_Nazwa,
                    p.tw_PodstKodKresk,
                    p.tw_Opis,
                    p.kh_Symbol,
                    p.adr_NazwaPelna,
                    p.tw_Masa,
                    p.tw_JednMiary,
                    p.grt_Id,
                    p.grt_Nazwa,
                    p.product_Comment,
                    p.product_Width,
                    p.product_Height,
                    p.product_Depth
                })
                .ToList();

            // Each group maps to one entity whose reference carries the id, main barcode and
            // symbol. A product group is attached only when grt_Id is set. Rows with a null or
            // empty kk_Kod are skipped, so a product without extra barcodes gets an empty list,
            // and repeated codes stay repeated.
            var importEntities = groupedTransientProducts
                .Select(g => (IImportEntity<StockItemImportEntityReference>)new ImportEntity<StockItemImportEntityReference, IProductImport>(
                    new StockItemImportEntityReference(g.Key.tw_Id.ToString(), g.Key.tw_PodstKodKresk, g.Key.tw_Symbol),
                    new ProductImport(
                    g.Key.tw_Id.ToString(),
                    g.Key.tw_Symbol,
                    g.Key.tw_Nazwa,
                    g.Key.tw_PodstKodKresk,
                    g.Key.tw_Opis,
                    g.Key.adr_NazwaPelna,
                    g.Key.tw_Masa,
                    "kg",
                    null,
                    GetSize(g.Key.product_Width),
                    GetSize(g.Key.product_Depth),
                    GetSize(g.Key.product_Height),
                    g.Key.tw_JednMiary,
                    g.Key.grt_Id != null ?
                        new ProductGroupImport(g.Key.grt_Id.ToString(), g.Key.grt_Nazwa) :
                        null,
                    null,
                    g
                        .Where(b => !string.IsNullOrEmpty(b.kk_Kod))
                        .Select(b => new ProductAdditionalBarcodeImport(
                            b.kk_Kod,
                            null))
                        .ToList<IProductAdditionalBarcodeImport>(),
                    comment: g.Key.product_Comment,
                    sizeMeasurementUnitId: defaultSizeMeasurementUnitId)))
                .ToList();

            return importEntities;
        }

        /// <summary>
        /// A size own field holds text; one that is empty or no number leaves the size undefined.
        /// </summary>
        private static Optional<decimal> GetSize(string text)
        {
            // The comma becomes a dot before parsing with the invariant culture, so "12,5" and
            // "12.5" both give 12.5. "1.234,5" becomes "1.234.5" and fails, giving Undefined just
            // as null input does.
            return decimal.TryParse(text?.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out var size)
                ? new Optional<decimal>(size)
                : Optional<decimal>.Undefined();
        }

        /// <summary>
        /// Appends the message to the caller's list and returns a default-constructed
        /// Optional&lt;decimal&gt;, so a value and its error can be produced in one expression.
        /// </summary>
        public static Optional<decimal> AddError(List<string> errors, string message)
        {
            errors.Add(message);
            return new Optional<decimal>();
        }
    }
}
