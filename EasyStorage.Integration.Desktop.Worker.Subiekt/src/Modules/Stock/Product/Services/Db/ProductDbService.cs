/*
 * Reads products and their stock from a Subiekt SQL Server database with Dapper. Get pages through
 * non-blocked products either after a start id or, when an exact id list is given, in batches of
 * 1000 ids. Both paths end in GetProductsInternal, which resolves the configured own-field display
 * names to column names, builds the select text and lets SqlBuilder add the filters.
 * GetProductStock returns per-warehouse stock for a list of product ids, and
 * GetProductTypesToImport lists the two item kinds the product query can return. Each query opens
 * and closes its own connection from the given connection string.
 */
using Dapper;
using EasyStorage.Common.Infrastructure.Database;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Stock.Subiekt;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Parameter.OwnField.Product;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Enums;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Stock.Product.Models;
using Microsoft.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Text;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Stock.Product.Services.Db
{
    /// <summary>
    /// Holds only the own-field service, and every method takes the connection string, so one
    /// instance can serve several databases.
    /// </summary>
    public class ProductDbService
    {
        private readonly ISubiektProductOwnFieldDbService _subiektProductOwnFieldDbService;

        public ProductDbService(
            ISubiektProductOwnFieldDbService subiektProductOwnFieldDbService)
        {
            _subiektProductOwnFieldDbService = subiektProductOwnFieldDbService;
        }

        /// <summary>
        /// Without exact ids it makes one call driven by skip, take and importFromProductId; with
        /// ids it splits them into batches and concatenates the batch results in batch order.
        /// </summary>
        public async Task<List<ProductWithAdditionalBarcodeDbModel>> Get(
            string connectionString,
            int skip,
            int take,
            int importFromProductId,
            string wmsProductSetAsProductOwnFieldName,
            string wmsProductSetAsProductOwnFieldValue,
            string productCommentOwnFieldName,
            List<int> importExactProductIds,
            string wmsProductWidthOwnFieldName,
            string wmsProductHeightOwnFieldName,
            string wmsProductDepthOwnFieldName)
        {
            // Null and empty both take the single-query path, where the internal method filters by
            // tw_Id greater than importFromProductId instead.
            if (importExactProductIds == null || !importExactProductIds.Any())
            {
                // Arguments follow GetProductsInternal's parameter order, where the comment field
                // name comes before the set-as-product pair, unlike Get's own order.
                return await GetProductsInternal(
                    connectionString,
                    skip,
                    take,
                    importFromProductId,
                    productCommentOwnFieldName,
                    wmsProductSetAsProductOwnFieldName,
                    wmsProductSetAsProductOwnFieldValue,
                    importExactProductIds,
                    wmsProductWidthOwnFieldName,
                    wmsProductHeightOwnFieldName,
                    wmsProductDepthOwnFieldName);
            }

            List<ProductWithAdditionalBarcodeDbModel> results = new List<ProductWithAdditionalBarcodeDbModel>(importExactProductIds.Count());
            
            // Dapper expands the id list into one SQL parameter per id, so batching keeps each
            // command well under SQL Server's 2100-parameter limit.
            const int collectionOfParametersBatchSize = 1000;
            
            var batch = importExactProductIds.Take(collectionOfParametersBatchSize).ToList();
            var i = 0;
            // Example: 2500 ids give batches of 1000, 1000 and 500, after which i is 3, Skip(3000)
            // yields an empty list and the loop ends.
            while (batch.Any())
            {
                // Skip and take still apply inside every batch, so each batch returns at most take
                // products, offset by skip.
                var batchResults = await GetProductsInternal(
                    connectionString,
                    skip,
                    take,
                    importFromProductId,
                    productCommentOwnFieldName,
                    wmsProductSetAsProductOwnFieldName,
                    wmsProductSetAsProductOwnFieldValue,
                    batch,
                    wmsProductWidthOwnFieldName,
                    wmsProductHeightOwnFieldName,
                    wmsProductDepthOwnFieldName);
                results.AddRange(batchResults);
                ++i;
                batch = importExactProductIds.Skip(i * collectionOfParametersBatchSize)
                    .Take(collectionOfParametersBatchSize).ToList();
            }

            return results;
        }

        private async Task<List<ProductWithAdditionalBarcodeDbModel>> GetProductsInternal(
            string connectionString,
            int skip,
            int take,
            int importFromProductId,
            string productCommentOwnFieldName,
            string wmsProductSetAsProductOwnFieldName,
            string wmsProductSetAsProductOwnFieldValue,
            List<int> importExactProductIds,
            string wmsProductWidthOwnFieldName,
            string wmsProductHeightOwnFieldName,
            string wmsProductDepthOwnFieldName)
        {
            // An empty configured name leaves the column name empty, which later drops the
            // matching select column or, for the set-as-product field, the product-set branch of
            // the filter.
            var productCommentOwnField = string.Empty;
            if (!string.IsNullOrEmpty(productCommentOwnFieldName))
            {
                // The service maps the configured display name to the physical own-field column on
                // tw__Towar.
                productCommentOwnField = _subiektProductOwnFieldDbService.GetProductOwnFieldTypeName(connectionString,
                    productCommentOwnFieldName);
            }

            var productSetAsProductOwnField = string.Empty;
            if (!string.IsNullOrEmpty(wmsProductSetAsProductOwnFieldName))
            {
                productSetAsProductOwnField = _subiektProductOwnFieldDbService.GetProductOwnFieldTypeName(
                    connectionString,
                    wmsProductSetAsProductOwnFieldName);
            }

            var wmsProductWidthOwnField = string.Empty;
            if (!string.IsNullOrEmpty(wmsProductWidthOwnFieldName))
            {
                wmsProductWidthOwnField = _subiektProductOwnFieldDbService.GetProductOwnFieldTypeName(
                    connectionString,
                    wmsProductWidthOwnFieldName);
            }

            var wmsProductHeightOwnField = string.Empty;
            if (!string.IsNullOrEmpty(wmsProductHeightOwnFieldName))
            {
                wmsProductHeightOwnField = _subiektProductOwnFieldDbService.GetProductOwnFieldTypeName(
                    connectionString,
                    wmsProductHeightOwnFieldName);
            }

            var wmsProductDepthOwnField = string.Empty;
            if (!string.IsNullOrEmpty(wmsProductDepthOwnFieldName))
            {
                wmsProductDepthOwnField = _subiektProductOwnFieldDbService.GetProductOwnFieldTypeName(
                    connectionString,
                    wmsProductDepthOwnFieldName);
            }

            using (var connection = new SqlConnection(connectionString))
            {
                await connection.OpenAsync();

                var sqlBuilder = new StringBuilder();
                // Nulls in weight and unit come back as 0 and an empty string, and the unit is
                // lower-cased.
                sqlBuilder.AppendLine($@"
                                          select product.tw_id
                                                ,product.tw_Symbol
                                                ,product.tw_Nazwa
                                                ,product.tw_PodstKodKresk
                                                ,barcode.kk_Kod
                                                ,product.tw_Opis
                                                ,producer.kh_Symbol
                                                ,address.adr_NazwaPelna
                                                ,isnull(product.tw_Masa, 0) tw_Masa
                                                ,LOWER(isnull(product.tw_JednMiary, '')) tw_JednMiary
                                                ,category.grt_Id
                                                ,category.grt_Nazwa");

                if (!string.IsNullOrEmpty(productCommentOwnField))
                {
                    // Column names cannot be SQL parameters, so each resolved name passes through
                    // SqlHelper.QuoteName before being spliced in, and the fixed aliases let the
                    // model bind whichever column was configured.
                    sqlBuilder.AppendLine($@",product.{SqlHelper.QuoteName(productCommentOwnField)} as 'product_Comment' ");
                }
                
                if (!string.IsNullOrEmpty(wmsProductWidthOwnField))
                {
                    sqlBuilder.AppendLine($@",product.{SqlHelper.QuoteName(wmsProductWidthOwnField)} as 'product_Width' ");
                }
                
                if (!string.IsNullOrEmpty(wmsProductHeightOwnField))
                {
                    sqlBuilder.AppendLine($@",product.{SqlHelper.QuoteName(wmsProductHeightOwnField)} as 'product_Height' ");
                }
                
                if (!string.IsNullOrEmpty(wmsProductDepthOwnField))
                {
                    sqlBuilder.AppendLine($@",product.{SqlHelper.QuoteName(wmsProductDepthOwnField)} as 'product_Depth' ");
                }
                
                // Paging happens in the subquery on tw__Towar, so skip and take count products,
                // not joined rows. A product with three barcodes in tw_KodKreskowy comes back as
                // three rows, and one with none still appears with a null kk_Kod through the left
                // join. Only producer addresses of the main type are joined.
                sqlBuilder.AppendLine(@"
                                          from (select * from dbo.tw__Towar product
                                                /**where**/
                                                order by product.tw_Id
                                                offset @skip rows
                                                fetch next @take rows only) product
                                          left join dbo.tw_KodKreskowy barcode on product.tw_Id = barcode.kk_IdTowar
                                          left join dbo.kh__Kontrahent producer on product.tw_IdProducenta = producer.kh_Id
                                          left join [dbo].[adr__Ewid] address on product.tw_IdProducenta = address.adr_IdObiektu and address.adr_TypAdresu = @addressType
                                          left join dbo.sl_GrupaTw category on product.tw_IdGrupa = category.grt_Id
                                          order by product.tw_Id
                                                ");

                var sql = sqlBuilder.ToString();

                var builder = new SqlBuilder();
                var template = builder.AddTemplate(sql, new
                {
                    addressType = SubiektAddressType.Main,
                    skip = skip,
                    take = take
                });

                // With a set-as-product field configured, product sets are included only when that
                // own field equals the configured value; otherwise only plain products are read.
                if (!string.IsNullOrEmpty(productSetAsProductOwnField))
                {
                    var productWhereBuilder = new StringBuilder();
                    productWhereBuilder.Append("(product.tw_Rodzaj = @stockTypeProduct ");
                    productWhereBuilder.Append(
                        "or (product.tw_Rodzaj = @stockTypeProductSet and product." +
                        SqlHelper.QuoteName(productSetAsProductOwnField) +
                        " = @wmsProductSetAsProductOwnFieldValue))"
                    );
                    builder.Where(productWhereBuilder.ToString(), new
                    {
                        stockTypeProduct = SubiektStockItemType.Product,
                        stockTypeProductSet = SubiektStockItemType.ProductSet,
                        wmsProductSetAsProductOwnFieldValue = wmsProductSetAsProductOwnFieldValue
                    });
                }
                else
                {
                    builder.Where("product.tw_Rodzaj = @stockTypeProduct", new
                    {
                        stockTypeProduct = SubiektStockItemType.Product
                    });
                }

                // Blocked products are excluded on both the exact-id and the start-id path.
                builder.Where("product.tw_Zablokowany = 0");

                // An exact id list replaces the tw_Id greater-than condition, and the two are
                // never combined.
                if (importExactProductIds != null && importExactProductIds.Any())
                {
                    builder.Where("product.tw_Id in @productIds", new
                    {
                        productIds = importExactProductIds
                    });
                }
                else
                {
                    builder.Where("product.tw_Id > @productId", new
                    {
                        productId = importFromProductId
                    });
                }

                // Dapper's QueryAsync buffers rows by default, so the list can still be built
                // after the connection is closed below.
                var dbProducts = await connection.QueryAsync<ProductWithAdditionalBarcodeDbModel>(template.RawSql, template.Parameters);
                
                await connection.CloseAsync();

                return dbProducts.ToList();
            }
        }

        /// <summary>
        /// Returns one result per tw_Stan row, that is per product and warehouse pair, and products
        /// with no stock row are absent. Unlike Get, all ids are sent in a single command.
        /// </summary>
        public async Task<List<SubiektStockInventoryResult>> GetProductStock(string connectionString,
            List<int> productsIds)
        {
            using (var connection = new SqlConnection(connectionString))
            {
                await connection.OpenAsync();

                var stocksDb =
                    await connection.QueryAsync<ProductStockResult>(@"
                                          select stock.st_Stan,
                                          stock.st_TowId,
                                          warehouse.mag_Symbol
                                          from [dbo].[tw_Stan] stock
                                          join [sl_Magazyn] warehouse on stock.st_MagId = warehouse.mag_Id
                                          where stock.st_TowId in @productsIds
                                    ", new
                    {
                        productsIds = productsIds
                    });
                
                await connection.CloseAsync();

                return stocksDb.Select(s => new SubiektStockInventoryResult
                {
                    ProductId = s.st_TowId,
                    Stock = s.st_Stan,
                    WarehouseSymbol = s.mag_Symbol
                }).ToList();
            }
        }
        
        /// <summary>
        /// Returns a new list on each call with Product and ProductSet, the two kinds the product
        /// filter can select.
        /// </summary>
        public List<SubiektStockItemType> GetProductTypesToImport()
        {
            return new List<SubiektStockItemType>
            {
                SubiektStockItemType.Product,
                SubiektStockItemType.ProductSet
            };
        }
    }
}
