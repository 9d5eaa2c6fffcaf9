/*
 * Reads product sets and their components from the database with Dapper, one row per set and
 * component. Get either runs a single paged query that starts after a given set id, or, given an
 * explicit id list, runs the query once per batch of up to 1000 ids and concatenates the rows.
 * GetProductSetsInternal builds a CTE that picks the page of qualifying set ids, then appends a
 * select that joins each of those sets to its components. A configured own field can exclude
 * marked sets and make marked component sets count as plain products.
 */
using Dapper;
using EasyStorage.Common.Infrastructure.Database;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Enums;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Parameter.OwnField.Product;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Stock.ProductSet.Models;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Stock.ProductSet.Services.Db;

public class ProductSetDbService
{
    /// <summary>
    /// Resolves the configured own-field name to the column that GetProductSetsInternal filters on.
    /// </summary>
    private readonly ISubiektProductOwnFieldDbService _subiektProductOwnFieldDbService;

    public ProductSetDbService(ISubiektProductOwnFieldDbService subiektProductOwnFieldDbService)
    {
        _subiektProductOwnFieldDbService = subiektProductOwnFieldDbService;
    }

    /// <summary>
    /// In list mode importFromProductSetId has no effect, because the query filters by the id list
    /// instead of by the id threshold.
    /// </summary>
    public async Task<List<ProductSetDbModel>> Get(string connectionString, int skip, int take,
        int importFromProductSetId, string wmsProductSetAsProductOwnFieldName, string wmsProductSetAsProductOwnFieldValue,
        List<int> importExactProductSetIds)
    {
        // A null or empty list takes the paged path, and passing it on makes the query filter by
        // tw_Id > importFromProductSetId.
        if (importExactProductSetIds == null || importExactProductSetIds.Any() == false)
        {
            return await GetProductSetsInternal(connectionString, skip, take, importFromProductSetId, 
                wmsProductSetAsProductOwnFieldName, wmsProductSetAsProductOwnFieldValue, importExactProductSetIds);
        }

        var results = new List<ProductSetDbModel>(importExactProductSetIds.Count());

        // Dapper expands the list into one SQL parameter per id, and SQL Server allows at most
        // 2100 parameters per command, so ids are sent in chunks of 1000.
        int collectionOfParametersBatchSize = 1000;
        var workingProductSetIds = importExactProductSetIds.Take(collectionOfParametersBatchSize).ToList();
        int batchNumber = 0;

        // For 2500 ids the loop queries ids 0–999, 1000–1999 and 2000–2499; batch 3 skips 3000
        // ids, gets an empty list and ends the loop.
        while (workingProductSetIds.Any())
        {
            // skip and take apply again inside every batch, so each batch returns at most take
            // sets.
            var productSetsBatch = await GetProductSetsInternal(connectionString, skip, take, importFromProductSetId,
                wmsProductSetAsProductOwnFieldName, wmsProductSetAsProductOwnFieldValue, workingProductSetIds);

            results.AddRange(productSetsBatch);

            batchNumber++;
            workingProductSetIds = importExactProductSetIds
                .Skip(batchNumber * collectionOfParametersBatchSize)
                .Take(collectionOfParametersBatchSize)
                .ToList();
        }
        
        return results;
    }

    /// <summary>
    /// Builds and runs one SQL statement; take counts sets rather than component rows, since paging
    /// happens in the CTE before components are joined.
    /// </summary>
    private async Task<List<ProductSetDbModel>> GetProductSetsInternal(string connectionString, int skip, int take, int importFromProductSetId,
        string wmsProductSetAsProductOwnFieldName, string wmsProductSetAsProductOwnFieldValue, List<int> importExactProductSetIds)
    {
        // Stays empty when no own-field name is configured, which turns off both the exclusion
        // filter and the component type override below.
        string productSetAsProductOwnField = string.Empty;

        if (!string.IsNullOrEmpty(wmsProductSetAsProductOwnFieldName))
        {
            productSetAsProductOwnField = _subiektProductOwnFieldDbService.GetProductOwnFieldTypeName(connectionString, wmsProductSetAsProductOwnFieldName);
        }

        using var connection = new SqlConnection(connectionString);
        await connection.OpenAsync();

        // The inner join to tw_Komplet keeps only sets with at least one component entry, and
        // distinct collapses the one row per component that the join yields, so offset and fetch
        // page over set ids. SqlBuilder.AddTemplate fills the placeholders, joining multiple Where
        // calls with AND.
        const string prodSetCTE = @"
                                                    WITH ProductSetsId_CTE (tw_id)
                                                    AS
                                                    (
                                                        select distinct productSetCTE.tw_id
                                                        from dbo.[tw__Towar] productSetCTE
                                                        /**innerjoin**/
                                                        /**where**/  
                                                        order by tw_id
                                                        offset @skip rows
                                                        fetch next @take rows only
                                                    )                            
                                            ";

        var prodSetSqlTemplate = new SqlBuilder();
        prodSetSqlTemplate
            .InnerJoin("dbo.[tw_Komplet] productSetComponentCTE ON productSetComponentCTE.kpl_IdKomplet = productSetCTE.tw_id");

        prodSetSqlTemplate.Where("productSetCTE.tw_Rodzaj = @stockTypeProductSet");

        if (!string.IsNullOrEmpty(productSetAsProductOwnField))
        {
            // Drops sets whose own field holds the marker value; the IS NULL branch keeps sets
            // with no value, which != alone would filter out because comparisons with NULL are
            // never true.
            prodSetSqlTemplate.Where($"(productSetCTE.{SqlHelper.QuoteName(productSetAsProductOwnField)} IS NULL OR productSetCTE.{SqlHelper.QuoteName(productSetAsProductOwnField)} != @wmsProductSetAsProductOwnFieldValue)", 
                new { wmsProductSetAsProductOwnFieldValue });
        }

        // Only sets not flagged as blocked are read.
        prodSetSqlTemplate.Where("productSetCTE.tw_Zablokowany = 0");

        if (importExactProductSetIds != null && importExactProductSetIds.Any() == true)
        {
            // Dapper expands @productSetIds into a parameter list; the batching in Get keeps it
            // within the server's parameter limit.
            prodSetSqlTemplate.Where($"productSetCTE.tw_Id in @productSetIds");
        }
        else
        {
            // Without an id list the page starts after importFromProductSetId, and skip and take
            // then apply on top of that.
            prodSetSqlTemplate.Where("productSetCTE.tw_Id > @productSetId");
        }

        var prodSetTemplate = prodSetSqlTemplate.AddTemplate(prodSetCTE);

        var allProductSetsSqlBuilder = new StringBuilder();
        // Column aliases match ProductSetDbModel property names, which Dapper uses to map each
        // row.
        allProductSetsSqlBuilder.AppendLine(
            @"
                                          select productSet.tw_id
                                                ,productSet.tw_Symbol
                                                ,productSet.tw_Nazwa
                                                ,productSet.tw_PodstKodKresk
                                                ,SetComponent.tw_id Component_tw_Id
                                                ,SetSpecification.kpl_Liczba Component_kpl_Liczba
                                                ");
        if (!string.IsNullOrEmpty(productSetAsProductOwnField))
        {
            // A component that is itself a set but carries the marker value is reported with the
            // product type, so its row describes it as a product rather than a set.
            allProductSetsSqlBuilder.AppendLine(
                $@"
                                        ,CASE
                                            WHEN SetComponent.tw_Rodzaj = @stockTypeProductSet and SetComponent.{SqlHelper.QuoteName(productSetAsProductOwnField)} = @wmsProductSetAsProductOwnFieldValue THEN @stockTypeProduct
                                            ELSE SetComponent.tw_Rodzaj
                                        END Component_tw_rodzaj");
        }
        else
        {
            allProductSetsSqlBuilder.AppendLine(",SetComponent.tw_Rodzaj Component_tw_rodzaj");
        }

        // This select has no Where clauses, so SqlBuilder renders its where placeholder as empty
        // text; the left joins keep a set row even if its component record is missing.
        allProductSetsSqlBuilder.AppendLine(
           @"
                                                from dbo.tw__Towar productSet
                                                join ProductSetsId_CTE PID on productSet.tw_id = PID.tw_id
                                                left join dbo.[tw_Komplet] SetSpecification ON SetSpecification.kpl_IdKomplet = productSet.tw_id
                                                left join dbo.[tw__Towar] SetComponent ON SetComponent.tw_id = SetSpecification.kpl_IdSkladnik
                                                /**where**/
                                                order by productSet.tw_Id
                                                ");

        var productsSqlTemplate = new SqlBuilder(); 
        var productsTemplate = productsSqlTemplate.AddTemplate(allProductSetsSqlBuilder.ToString());

        // The CTE text must come directly before the select so the server parses them as one WITH
        // statement; only RawSql is taken, so parameters from prodSetSqlTemplate are not carried
        // along.
        var finalSql = prodSetTemplate.RawSql + Environment.NewLine + productsTemplate.RawSql;

        // Every parameter either template uses is supplied here, including the own-field value
        // again; Dapper sends the enum values as their underlying integers.
        var finalSqlTemplate = productsSqlTemplate.AddTemplate(finalSql, new
        {
            skip,
            take,
            stockTypeProduct = SubiektStockItemType.Product,
            stockTypeProductSet = SubiektStockItemType.ProductSet,
            wmsProductSetAsProductOwnFieldValue,
            productSetId = importFromProductSetId,
            productSetIds = importExactProductSetIds
        });

        var dbProductSets = await connection.QueryAsync<ProductSetDbModel>(finalSqlTemplate.RawSql, finalSqlTemplate.Parameters);

        await connection.CloseAsync();

        return dbProductSets.ToList();
    }
}
