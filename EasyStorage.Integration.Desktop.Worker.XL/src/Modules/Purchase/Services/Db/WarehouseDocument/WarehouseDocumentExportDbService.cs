/*
 * Reads PM warehouse documents that are flagged for the WMS from MagNag and MagElem, returning one
 * PurchaseWithProductDbModel row per product line. GetWithProducts checks that the action
 * attribute dictionary holds the send-to-WMS value for PM. It then concatenates a CTE choosing at
 * most maxResults document ids, oldest MaN_Data3 first, with a detail SELECT joined to that CTE,
 * and runs both as one Dapper query. The template methods build text only; all @parameters are
 * bound in GetWithProducts, so their names must match.
 */
using Dapper;
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Administration.Dictionary.ES.Services;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Stock.Product.Services.Db;
using Microsoft.Data.SqlClient;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Models;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Services.Db.WarehouseDocument;

public class WarehouseDocumentExportDbService
{
    private readonly XLAttributeService _xlESActionDictionaryService;
    private readonly ProductDbService _productDbService;

    public WarehouseDocumentExportDbService(XLAttributeService xlESActionDictionaryService, ProductDbService productDbService)
    {
        _xlESActionDictionaryService = xlESActionDictionaryService;
        _productDbService = productDbService;
    }

    /// <summary>
    /// maxResults caps documents, not rows, and each document contributes one row per surviving
    /// line. Unlike the purchase export, no CreateDate column is selected.
    /// </summary>
    public async Task<List<PurchaseWithProductDbModel>> GetWithProducts(string connectionString, string wmsActionText, string sendToWmsText, bool exportPm, int maxResults, string productSetAsProductAttributeName, string productSetAsProductAttributeValue)
    {
        // Returns before any lookup when PM export is off. Without the PM OR group, the CTE would
        // match documents by attribute name and value alone.
        if (!exportPm)
        {
            return Enumerable.Empty<PurchaseWithProductDbModel>().ToList();
        }

        if (exportPm)
        {
            // Throws before querying when the send-to-WMS value is missing from the PM action
            // dictionary. The query itself filters by the attribute name and value text.
            var wmsActionAttributeIdPm = _xlESActionDictionaryService.GetAttributeDefinitionDictionaryValueIdByValue(connectionString, wmsActionText, sendToWmsText, XlEntityTypeEnum.DOCUMENT_PM);
            //sprawdzenie czy wartosci w XL jest prawidlowa
            if (wmsActionAttributeIdPm == 0)
            {
                throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.XlAttributeWmsActionClassValueNotFound);
            }
        }

        // This id is used only in the product-attribute left join that sets StockItemType; no zero
        // check is made on it.
        var productSetAsProductAttributeId = _xlESActionDictionaryService.GetAttributeDefinitionId(connectionString, productSetAsProductAttributeName, XlEntityTypeEnum.STOCK_PRODUCT_SET);

        var warehouseDocumentsIdsSql = GetWarehouseDocumentsIdsSqlTemplate(exportPm);
        var warehouseDocumentsSql = GetWarehouseDocumentsSqlTemplate();

        // The ids CTE goes first because the WITH clause binds WarehouseDocumentsIds_CTE only to
        // the SELECT right after it, even though the methods are declared in the other order.
        var sql = warehouseDocumentsIdsSql.RawSql + warehouseDocumentsSql.RawSql;

        using var connection = new SqlConnection(connectionString);
        await connection.OpenAsync();

        // Dapper expands productTypes into one parameter per item for the IN clause, and pm is
        // sent as the enum's underlying number.
        var results = await connection.QueryAsync<PurchaseWithProductDbModel>(sql, new
        {
            productTypes = _productDbService.GetStockItemTypesToImport(),
            exportPm,
            pm = XlEntityTypeEnum.DOCUMENT_PM,
            wmsActionText,
            sendToWmsText,
            maxResults,
            productSetAsProductAttributeId,
            productSetAsProductAttributeValue
        });

        await connection.CloseAsync();

        return results.ToList();
    }

    /// <summary>
    /// The detail query depends on WarehouseDocumentsIds_CTE. Supplier fields always come from
    /// KntKarty via MaN_KntNumer, with the name falling back to Knt_Akronim when null or empty; the
    /// warehouse comes from MaN_MagDNumer. Quantity is rounded and then cast, so 3.5 becomes 4.
    /// StockItemType is 2 only for a Twr_Typ 2 product lacking the matching trimmed attribute
    /// value, and 1 otherwise. Archived products and types outside productTypes are dropped, so a
    /// document with no remaining lines yields no rows.
    /// </summary>
    private SqlBuilder.Template GetWarehouseDocumentsSqlTemplate()
    {
        var sqlTemplate = $@"
                                        SELECT n.MaN_GIDNumer [DocumentId]
                                                ,[MnO_Opis] [Comment]	                                            
                                                ,(select CDN.NumerDokumentu(n.MaN_GIDTyp, n.MaN_SpeTyp, n.MaN_TrNTyp, n.MaN_TrNNumer, n.MaN_TrNRok, n.MaN_TrNSeria, n.MaN_TrNMiesiac)) [DocumentNumber]
		                                        ,M.MAG_Kod [WarehouseSymbol]
		                                        ,M.[MAG_Nazwa] [WarehouseName]
                                                ,n.MaN_GIDTyp [DocumentType]
                                                ,n.[MaN_KntNumer] [SupplierId]
                                                ,Knt_Akronim [SupplierCode]
		                                        ,isnull(nullif(Knt_Nazwa1,''), Knt_Akronim) [SupplierName] 
	                                            ,Knt_Kraj [SupplierCountry]
	                                            ,Knt_Kraj [SupplierCountryISOCode]
	                                            ,Knt_Ulica [SupplierStreet]
	                                            ,Knt_Miasto [SupplierCity]
                                                ,[Knt_KodP] [SupplierPostCode]
                                                ,[Knt_NipE] [SupplierTaxId]
	                                            ,T.Twr_GIDNumer [ProductGid]
	                                            ,T.Twr_Kod [ProductCode]
	                                            ,CAST(ROUND(MaE_Ilosc,0) AS int) [Quantity]
                                                ,T.Twr_EAN [ProductBarcode]
                                                ,MaE_GIDNumer [ProductLineDocumentId]
                                                ,MaE_GIDLp [ProductLineNo]
                                                ,case
                                                    when (T.Twr_Typ = 2 and A.[Atr_Id] is null) then 2
                                                    else 1
                                                    end [StockItemType]
	                                            FROM cdn.MagNag N
                                                join WarehouseDocumentsIds_CTE PIds on n.MaN_GIDNumer = PIds.MaN_GIDNumer
	                                            INNER JOIN cdn.MagElem ON MaE_GIDNumer = n.MaN_GIDNumer
		                                        inner join [CDN].[TwrKarty] T on [MaE_TwrNumer] = T.Twr_GIDNumer
                                                left join [CDN].[MaNOpisy] on [MnO_MaNNumer] =  n.MaN_GIDNumer
		                                        left join cdn.Magazyny M on n.MaN_MagDNumer = M.MAG_GIDNumer
	                                            LEFT JOIN [CDN].[KntKarty] ON Knt_GIDNumer = N.[MaN_KntNumer]
                                                left join [CDN].[Atrybuty] A on A.[Atr_ObiNumer] = T.Twr_GIDNumer and A.[Atr_AtkId] = @productSetAsProductAttributeId and LTRIM(RTRIM(A.[Atr_Wartosc])) = @productSetAsProductAttributeValue
	                                            WHERE T.Twr_Archiwalny = 0 and
                                                    T.Twr_Typ in @productTypes";

        var template = new SqlBuilder()
            .AddTemplate(sqlTemplate);

        return template;
    }

    /// <summary>
    /// SqlBuilder yields WHERE name AND value AND (PM group), with the OrWhere clause sitting in
    /// its own parenthesised group.
    /// </summary>
    private SqlBuilder.Template GetWarehouseDocumentsIdsSqlTemplate(bool exportPm)
    {
        // Atrybuty is joined on object number only, so the PM group pins both MaN_GIDTyp and
        // Atr_ObiTyp. Grouping removes duplicates from several matching attribute rows, and offset
        // with fetch keeps the oldest maxResults documents by MaN_Data3.
        var sqlTemplate = @"
                                WITH WarehouseDocumentsIds_CTE (MaN_GIDNumer)
                                AS
                                (
                                    select MaN_GIDNumer
                                    from [CDN].[MagNag]
                                    JOIN [CDN].[Atrybuty] ON Atr_ObiNumer = MaN_GIDNumer
                                    join [CDN].[AtrybutyKlasy] ON AtK_ID = Atr_AtkId
                                    /**where**/
                                    group by [MaN_GIDNumer], [MaN_Data3]
                                    order by [MaN_Data3]
                                    offset 0 rows
                                    fetch next @maxResults rows only
                                )";

        var whereStatement = new SqlBuilder();
        whereStatement.Where($@"[AtK_Nazwa] = @wmsActionText");
        whereStatement.Where($@"Atr_Wartosc = @sendToWmsText");

        if (exportPm)
        {
            whereStatement.OrWhere($@"(
                                                    MaN_GIDTyp = @pm
                                                    AND Atr_ObiTyp = @pm
                                            )");
        }

        var template = whereStatement.AddTemplate(sqlTemplate);

        return template;
    }
}
