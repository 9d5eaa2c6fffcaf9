/*
 * Reads product sets and their components from the XL database for import, either as a page of
 * sets chosen by id or modification time or for an explicit list of ids sent in slices. Get
 * chooses the mode and slicing. GetProductSetsInternal resolves the attribute definition id,
 * prepends a table-variable script from GetProductSetsIdsTableVariableTemplate that picks the set
 * ids, and runs one query that expands each set into rows. The result is flat, one row per
 * component of a set's default recipe, ordered by set id.
 */
using Dapper;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Administration.Dictionary.ES.Services;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Stock.ProductSet.Models;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Stock.ProductSet.Services.Db
{
    public class ProductSetDbService
    {
        private readonly XLAttributeService _xlEsActionDictionaryService;

        public ProductSetDbService(XLAttributeService xlEsActionDictionaryService)
        {
            _xlEsActionDictionaryService = xlEsActionDictionaryService;
        }

        /// <summary>
        /// With no explicit ids this runs a single paged, incremental query; otherwise skip and
        /// take still apply inside each slice of ids.
        /// </summary>
        public async Task<List<ProductSetDbModel>> Get(string connectionString, int skip, int take, int importFromProductSetId, string wmsProductSetAsProductAttributeName, string wmsProductSetAsProductAttributeValue, DateTime lastImportWithUpdateDateTime, List<int> importExactProductSetIds = null)
        {
            if (importExactProductSetIds == null || !importExactProductSetIds.Any())
            {
                return await GetProductSetsInternal(connectionString, skip, take, importFromProductSetId, wmsProductSetAsProductAttributeName, wmsProductSetAsProductAttributeValue, lastImportWithUpdateDateTime, importExactProductSetIds);
            }

            // This is only a capacity hint, because rows are per component and the final count can
            // differ from the number of ids.
            List<ProductSetDbModel> results = new List<ProductSetDbModel>(importExactProductSetIds.Count());

            // Dapper expands @productSetsIds into one parameter per id, so slices of 1000 keep
            // each command below SQL Server's limit of 2100 parameters.
            int collectionOfParametersBatchSize = 1000;

            var takeProductSetsIdsInBatchSize = importExactProductSetIds.Take(collectionOfParametersBatchSize).ToList();

            int i = 0;
            // For example, 2500 ids give slices of 1000, 1000 and 500; the fourth Skip(3000)
            // yields an empty list and ends the loop.
            while (takeProductSetsIdsInBatchSize.Any())
            {
                results.AddRange(await GetProductSetsInternal(connectionString, skip, take, importFromProductSetId, wmsProductSetAsProductAttributeName, wmsProductSetAsProductAttributeValue, lastImportWithUpdateDateTime, takeProductSetsIdsInBatchSize));

                i++;
                takeProductSetsIdsInBatchSize = importExactProductSetIds.Skip(i * collectionOfParametersBatchSize).Take(collectionOfParametersBatchSize).ToList();
            }

            return results;
        }

        private async Task<List<ProductSetDbModel>> GetProductSetsInternal(string connectionString, int skip, int take, int importFromProductSetId, string wmsProductSetAsProductAttributeName, string wmsProductSetAsProductAttributeValue, DateTime lastImportWithUpdateDateTime, List<int> importExactProductSetIds)
        {

            // This is looked up on every call, so it runs once per slice in batch mode.
            int productSetAsProductAttributeId = _xlEsActionDictionaryService.GetAttributeDefinitionId(connectionString, wmsProductSetAsProductAttributeName, XlEntityTypeEnum.STOCK_PRODUCT_SET);

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                // Its SQL declares and fills @ProductsId, which the query below joins against;
                // both run in one command so that the table variable is still in scope.
                var productSetIdsTableVariableTemplate = GetProductSetsIdsTableVariableTemplate(importExactProductSetIds);

                // Inner joins keep only sets that have a default recipe (ReN_Domyslna = 1) and
                // yield one row per recipe element with the set's columns repeated. The column
                // aliases match ProductSetDbModel property names so that Dapper can map them.
                string peparedSql = @"select DISTINCT P.Twr_GIDNumer
		                                        ,P.Twr_Kod
		                                        ,P.Twr_Nazwa
                                                ,P.Twr_Ean
		                                        ,ProductSetComponent.ReE_TwrNumer Component_ReE_TwrNumer
		                                        ,ProductSetComponent.ReE_Ilosc Component_ReE_Ilosc
                                                ,ProductSetComponentProduct.Twr_Typ Component_Twr_Typ
                                          FROM [CDN].[TwrKarty] P
                                          join @ProductsId PId on P.Twr_GIDNumer = PId.Twr_GIDNumer
                                          join [CDN].[RecNag] ProductSet ON ProductSet.ReN_TwrNumer = P.Twr_GIDNumer AND ProductSet.[ReN_Domyslna] = 1
                                          join [CDN].[RecElem] ProductSetComponent ON ProductSetComponent.ReE_GIDNumer = ProductSet.[ReN_GIDNumer]
                                          join [CDN].[TwrKarty] ProductSetComponentProduct ON ProductSetComponent.ReE_TwrNumer = ProductSetComponentProduct.Twr_GIDNumer
                                          /**where**/
                                          order by P.Twr_GIDNumer";

                var builder = new SqlBuilder().AddTemplate(peparedSql);

                var sql = productSetIdsTableVariableTemplate.RawSql + Environment.NewLine + builder.RawSql;

                await connection.OpenAsync();

                // skip and take page the set ids in the table variable, not these component rows,
                // so a page of take sets can return more or fewer rows than take.
                var dbProductSets = await connection.QueryAsync<ProductSetDbModel>(sql, new { skip, take, productSetId = importFromProductSetId, productSetsIds = importExactProductSetIds, stockItemTypes = GetStockItemTypesToImport(), stockItemProductSet = StockItemTypeEnum.ProductSet, productSetAsProductAttributeId = productSetAsProductAttributeId, lastImportWithUpdateDateTime, productSetAsProductAttributeValue = wmsProductSetAsProductAttributeValue });

                await connection.CloseAsync();

                return dbProductSets.ToList();
            }
        }

        private static SqlBuilder.Template GetProductSetsIdsTableVariableTemplate(List<int> importExactProductsIds)
        {
            // offset and fetch need the order by; with skip 200 and take 100, the ids ranked 201
            // to 300 among matching cards are stored.
            string tableVariableSql = @"DECLARE @ProductsId TABLE
                                        (
                                            Twr_GIDNumer int
                                        )

                                        insert into @ProductsId
	                                        select Twr_GIDNumer
	                                        from [CDN].[TwrKarty]
                                            /**leftjoin**/
                                            /**where**/  
	                                        order by Twr_GIDNumer
	                                        offset @skip rows
	                                        fetch next @take rows only";

            var templateBuilder = new SqlBuilder();

            // The left join finds the attribute whose trimmed value equals the configured one; a
            // null A.Atr_Id below means the card lacks it, so sets marked to be treated as
            // products are left out.
            templateBuilder.LeftJoin("[CDN].[Atrybuty] A on A.[Atr_ObiNumer] = Twr_GIDNumer and A.[Atr_AtkId] = @productSetAsProductAttributeId and LTRIM(RTRIM(A.[Atr_Wartosc])) = @productSetAsProductAttributeValue");
            // SqlBuilder joins Where calls with AND, so together with the next clause only
            // non-archived ProductSet cards without that attribute pass.
            templateBuilder.Where("Twr_Typ in @stockItemTypes");
            templateBuilder.Where("([Twr_Typ] = @stockItemProductSet and A.[Atr_Id] is null)");
            templateBuilder.Where("Twr_Archiwalny = 0");

            if (importExactProductsIds != null && importExactProductsIds.Any())
            {
                templateBuilder.Where("Twr_GIDNumer in @productSetsIds");
            }
            else
            {
                // In incremental mode this takes cards whose id is above the last imported id, or
                // that were modified after the last import time as converted by CDN.DateToTS.
                templateBuilder.Where("(Twr_GIDNumer > @productSetId OR Twr_LastModC > CDN.DateToTS(@lastImportWithUpdateDateTime))");
            }

            var productSetIdsTableVariableTemplate = templateBuilder.AddTemplate(tableVariableSql);

            return productSetIdsTableVariableTemplate;
        }

        public List<StockItemTypeEnum> GetStockItemTypesToImport()
        {
            return new List<StockItemTypeEnum>
            {
                StockItemTypeEnum.Product,
                StockItemTypeEnum.ProductSet
            };
        }
    }
}
