/*
 * Reads product data from the CDN schema with Dapper over SQL Server. GetStockInventory sums
 * sellable stock per product and warehouse for the given product ids. Get reads product rows
 * either as one offset page, filtered incrementally by last imported id and modification time, or
 * for exact ids sent in batches. Both routes go through GetInternal, which resolves the set
 * attribute's definition id through XLAttributeService. It then runs one SQL batch built from two
 * table-variable templates and a main select. Each returned row is one combination of a product
 * with a barcode, a description and a group path, so callers regroup rows by product.
 */
using System.Linq;
using Dapper;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Administration.Dictionary.ES.Services;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Stock.Product.Models;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Stock.Product.Services.Db;

public class ProductDbService
{
    /// <summary>
    /// Used only in GetInternal, to look up the definition id of the attribute that marks product
    /// sets for import.
    /// </summary>
    private readonly XLAttributeService _xLEsActionDictionaryService;

    public ProductDbService(XLAttributeService xLEsActionDictionaryService)
    {
        _xLEsActionDictionaryService = xLEsActionDictionaryService;
    }

    /// <summary>
    /// Returns one ProductStockResult per product and warehouse code pair that has stock rows,
    /// mapped by column name. A product with no stock rows is absent from the result rather than
    /// reported as zero.
    /// </summary>
    public async Task<List<ProductStockResult>> GetStockInventory(string connectionString, List<int> productsIds)
    {
        using (var connection = new SqlConnection(connectionString))
        {
            await connection.OpenAsync();

            // Sums sellable quantity per product and warehouse code, so a product stocked in two
            // warehouses yields two rows.
            var stocks = await connection.QueryAsync<ProductStockResult>(
                @"
                                    SELECT tz.TwZ_TwrNumer, m.MAG_Kod, SUM(tz.TwZ_IlSpr) as Ilosc
                                    FROM CDN.TwrZasoby AS tz
                                    INNER JOIN CDN.Magazyny AS m ON tz.TwZ_MagNumer = m.MAG_GIDNumer
                                    WHERE tz.TwZ_TwrNumer IN @productsIds
                                    GROUP BY tz.TwZ_TwrNumer, m.MAG_Kod;
                                    ", new
                {
                    productsIds
                });

            await connection.CloseAsync();

            return stocks.ToList();
        }
    }

    /// <summary>
    /// Returns product rows for one page, or for the exact ids when they are given. On the exact-id
    /// route, batch results are concatenated in batch order, and each batch is ordered by product
    /// id.
    /// </summary>
    public async Task<List<ProductWithAdditionalBarcodeDbModel>> Get(string connectionString,
        int skip, int take, int importFromProductId, string wmsProductSetAsProductAttributeName, string wmsProductSetAsProductAttributeValue, DateTime lastImportWithUpdateDateTime, List<int> importExactProductsIds)
    {
        // Without exact ids one page is read by offset; with ids the ids are sent in batches of
        // 1000 to limit the size of the IN parameter list.
        if (importExactProductsIds == null || !importExactProductsIds.Any())
        {
            // A null or empty list reaches GetInternal unchanged, which makes the id template use
            // the incremental filter on last imported id and modification time.
            return await GetInternal(connectionString, skip, take, importFromProductId, wmsProductSetAsProductAttributeName, wmsProductSetAsProductAttributeValue, lastImportWithUpdateDateTime, importExactProductsIds);
        }
        else
        {
            var results = new List<ProductWithAdditionalBarcodeDbModel>(importExactProductsIds.Count());
            
            // Example: 2500 ids run as batches of 1000, 1000 and 500. The fourth Skip, of 3000,
            // yields an empty batch and ends the loop.
            var collectionOfParametersBatchSize = 1000;
            
            var batch = importExactProductsIds.Take(collectionOfParametersBatchSize).ToList();; 
            
            var i = 0;
            while (batch.Any())
            {
                // skip and take still apply to each batch, so a batch only returns rows inside
                // that window of the filtered ids.
                var result = await GetInternal(connectionString, skip, take, importFromProductId, wmsProductSetAsProductAttributeName, wmsProductSetAsProductAttributeValue, lastImportWithUpdateDateTime, batch);
                results.AddRange(result);
                
                i++;
                // i counts the finished batches, so each new batch starts i times the batch size
                // into the id list.
                batch = importExactProductsIds.Skip(i * collectionOfParametersBatchSize).Take(collectionOfParametersBatchSize).ToList();
            }

            return results;
        }
    }

    private async Task<List<ProductWithAdditionalBarcodeDbModel>> GetInternal(string connectionString,
        int skip, int take, int importFromProductId, string wmsProductSetAsProductAttributeName, string wmsProductSetAsProductAttributeValue, DateTime lastImportWithUpdateDateTime, List<int> importExactProductsIds)
    {
        // Resolved on every call, so a batched fetch looks it up once per batch.
        var productSetAsProductAttributeId = _xLEsActionDictionaryService
            .GetAttributeDefinitionId(connectionString, wmsProductSetAsProductAttributeName, XlEntityTypeEnum.STOCK_PRODUCT_SET);
        
        using (var connection = new SqlConnection(connectionString))
        {
            // Built from the id list: an exact list adds an IN filter, and otherwise the
            // incremental filter is used.
            var productsIdsTableVariableSetupTemplate = GetProductsIdsTableVariableTemplate(importExactProductsIds);
            var categoriesIdsTableVariableSetupTemplate = GetCategoriesIdsTableVariableTemplate();

            // The left joins to barcodes, descriptions and the producer card multiply rows; for
            // example, 2 barcodes and 2 description rows give 4 rows for one product. The
            // product's own group entry, typed as a product, points through TwG_GrONumer to its
            // parent group, whose full path comes from @CategoriesIds. A product without a group
            // still returns, with null group columns. This builder adds no clauses, so SqlBuilder
            // leaves the where placeholder empty.
            var sql = @"select P.Twr_GIDNumer
		                                        ,P.Twr_Kod
		                                        ,P.Twr_Nazwa
                                                ,P.Twr_Ean
                                                ,TwK_Kod
		                                        ,TwO_Opis
		                                        ,Knt_Akronim
		                                        ,Knt_Nazwa1
		                                        ,Knt_Nazwa2
		                                        ,Knt_Nazwa3
		                                        ,P.Twr_WagaBrutto
                                                ,P.Twr_WJmBrutto
                                                ,P.Twr_JM
		                                        ,C.TwG_Kod
		                                        ,C.TwG_Nazwa
                                          FROM [CDN].[TwrKarty] P
                                          join @ProductsId PId on P.Twr_GIDNumer = PId.Twr_GIDNumer
                                          left join [CDN].[TwrKody] on P.Twr_GIDNumer = TwK_TwrNumer
                                          left join [CDN].[KntKarty] on P.Twr_PrdNumer = Knt_GIDNumer
                                          left join [CDN].[TwrOpisy] ON P.Twr_GIDNumer = TwO_TwrNumer
                                          left join [CDN].[TwrGrupy] G on P.Twr_GIDNumer = G.TwG_GIDNumer and G.TwG_GIDTyp = @productPrimaryKeyType
                                          left join @CategoriesIds C on C.TwG_GIDNumer = G.TwG_GrONumer
                                          /**where**/
                                          order by P.Twr_GIDNumer";
            
            var builder = new SqlBuilder();
            
            var selector = builder.AddTemplate(sql);
            
            // The three statements run as one batch because the table variables only exist within
            // it: the product id page is filled first, then the group paths, then the main select
            // joins both.
            var rawSql = productsIdsTableVariableSetupTemplate.RawSql + Environment.NewLine + categoriesIdsTableVariableSetupTemplate.RawSql + Environment.NewLine + selector.RawSql;
            
            await connection.OpenAsync();

            // One anonymous object supplies the parameters of all three statements. skip, take,
            // productId, productsIds, the type filters and the attribute values serve the id
            // template, categoryPrimaryKeyType serves the group paths, and productPrimaryKeyType
            // serves the main select. Dapper expands list values such as productsIds into IN
            // lists.
            var dbProducts = await connection.QueryAsync<ProductWithAdditionalBarcodeDbModel>(
                rawSql, new
                {
                    skip,
                    take,
                    productId = importFromProductId,
                    productsIds = importExactProductsIds,
                    stockItemTypes = GetStockItemTypesToImport(),
                    stockItemProduct = StockItemTypeEnum.Product,
                    productPrimaryKeyType = PrimaryKeyType.Product,
                    categoryPrimaryKeyType = PrimaryKeyType.ProductCategory,
                    productSetAsProductAttributeId, 
                    productSetAsProductAttributeValue = wmsProductSetAsProductAttributeValue,
                    lastImportWithUpdateDateTime
                });
            
            await connection.CloseAsync();

            return dbProducts.ToList();
        }
    }

    /// <summary>
    /// Builds every product group with its full path from the top level, joining names with "/",
    /// for example "Food/Dairy/Milk". The path is stored in the TwG_Nazwa column.
    /// </summary>
    private static SqlBuilder.Template GetCategoriesIdsTableVariableTemplate()
    {
        // The anchor takes the top-level groups, those whose parent is 0. Each recursive step adds
        // the children of rows already found and appends their names to the parent path. SQL
        // Server's default limit of 100 recursion levels applies.
        var sql =     @"DECLARE @CategoriesIds TABLE
(
                                    TwG_GIDNumer int,
                                    TwG_Kod varchar(40),
                                    TwG_Nazwa varchar(MAX)
                                );

                                WITH GrupyCTE AS (
                                    SELECT
                                        g.TwG_GIDNumer,
                                        g.TwG_Kod,
                                        g.TwG_Nazwa,
                                        g.TwG_GrONumer,
                                        CAST(g.TwG_Nazwa AS VARCHAR(MAX)) AS PelnaSciezkaGrupy
                                    FROM CDN.TwrGrupy g
                                    WHERE g.TwG_GIDTyp = @categoryPrimaryKeyType AND
                                          g.TwG_GrONumer = 0  -- Najwyższy poziom hierarchii

                                    UNION ALL

                                    SELECT
                                        g.TwG_GIDNumer,
                                        g.TwG_Kod,
                                        g.TwG_Nazwa,
                                        g.TwG_GrONumer,
                                        CAST(p.PelnaSciezkaGrupy + '/' + g.TwG_Nazwa AS VARCHAR(MAX))
                                    FROM CDN.TwrGrupy g
                                    INNER JOIN GrupyCTE p ON g.TwG_GrONumer = p.TwG_GIDNumer
									WHERE g.TwG_GIDTyp = @categoryPrimaryKeyType
                                )

                                INSERT INTO @CategoriesIds
                                    SELECT cte.TwG_GIDNumer,
                                           cte.TwG_Kod,
                                           cte.PelnaSciezkaGrupy
                                    FROM GrupyCTE cte
                                    ORDER BY cte.TwG_GIDNumer;
"

            ;
        // No clauses are added, so the template's RawSql is the SQL text as written.
        var builder = new SqlBuilder();
        
        var selectorTemplate = builder.AddTemplate(sql);    
        
        return selectorTemplate;
    }

    /// <summary>
    /// Picks the ids of one page of non-archived products or sets. Paging happens here on ids, so
    /// one product's many joined rows never split across pages.
    /// </summary>
    private static SqlBuilder.Template GetProductsIdsTableVariableTemplate(List<int> importExactProductsIds)
    {
        // The placeholders receive the left join and the Where clauses added below, and SqlBuilder
        // joins several Where clauses with AND. OFFSET and FETCH require the ORDER BY, which also
        // makes pages follow ascending product id.
        var sql = @"DECLARE @ProductsId TABLE
                                    (
                                        Twr_GIDNumer INT
                                    );

                                    INSERT INTO @ProductsId
                                    SELECT tk.Twr_GIDNumer
                                    FROM CDN.TwrKarty AS tk
                                    /**leftjoin**/
                                    /**where**/
                                    ORDER BY tk.Twr_GIDNumer
                                    OFFSET @skip ROWS
                                    FETCH NEXT @take ROWS ONLY;";
    
        var builder = new SqlBuilder();
        // Matches the set attribute by value after trimming both ends of the stored value.
        builder.LeftJoin("CDN.Atrybuty AS a ON a.Atr_ObiNumer = tk.Twr_GIDNumer AND a.Atr_AtkId = @productSetAsProductAttributeId AND LTRIM(RTRIM(a.Atr_Wartosc)) = @productSetAsProductAttributeValue");
        // Only products and product sets qualify, taken from the list in
        // GetStockItemTypesToImport.
        builder.Where("tk.Twr_Typ IN @stockItemTypes");
        // Plain products are always taken; sets are taken only when they carry the configured
        // attribute value.
        builder.Where("(tk.Twr_Typ = @stockItemProduct OR a.Atr_Id IS NOT NULL)");
        // Archived cards are excluded in both modes.
        builder.Where("tk.Twr_Archiwalny = 0");
        // In exact mode the incremental filter is dropped, but the type, archive and set attribute
        // filters and the skip and take window still apply. An exact id that fails any of them
        // returns nothing.
        if(importExactProductsIds != null && importExactProductsIds.Any())
        {
            builder.Where("tk.Twr_GIDNumer IN @productsIds");    
        }
        else
        {
            // Incremental mode takes products newer than the last imported id or modified after
            // the last import time, compared using the database's own timestamp conversion.
            builder.Where("(tk.Twr_GIDNumer > @productId OR tk.Twr_LastModC > CDN.DateToTS(@lastImportWithUpdateDateTime))");
        }
        
        var selectorTemplate = builder.AddTemplate(sql);
        return selectorTemplate;
    }

    public List<StockItemTypeEnum> GetStockItemTypesToImport()
    {
        return new List<StockItemTypeEnum>(2) { StockItemTypeEnum.Product, StockItemTypeEnum.ProductSet };
    }
}
