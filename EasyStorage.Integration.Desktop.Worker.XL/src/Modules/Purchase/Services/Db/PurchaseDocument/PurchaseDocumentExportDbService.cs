/*
 * Reads PZ, PZI, PZKOR and MMP documents that are flagged for the WMS from the XL tables, together
 * with their product lines. GetWithProducts first checks, for each enabled document type, that the
 * action attribute dictionary holds the send-to-WMS value, and throws if it does not. It then puts
 * a CTE that picks at most maxResults document ids, oldest warehouse date first, in front of a
 * detail SELECT that returns one row per document line. The two template methods only produce SQL
 * text; every @parameter is bound by the anonymous object in GetWithProducts, so the names must
 * match on both sides.
 */
using Dapper;
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Administration.Dictionary.ES.Services;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Stock.Product.Services.Db;
using Microsoft.Data.SqlClient;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Models;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Services.Db.PurchaseDocument;

public class PurchaseDocumentExportDbService
{
    private readonly XLAttributeService _xlESActionDictionaryService;
    private readonly ProductDbService _productDbService;

    public PurchaseDocumentExportDbService(XLAttributeService xlESActionDictionaryService, ProductDbService productDbService)
    {
        _xlESActionDictionaryService = xlESActionDictionaryService;
        _productDbService = productDbService;
    }

    /// <summary>
    /// maxResults caps documents, not rows. For example, with maxResults 20 and documents of 5
    /// surviving lines each, up to 100 rows come back.
    /// </summary>
    public async Task<List<PurchaseWithProductDbModel>> GetWithProducts(string connectionString, string wmsActionText, string sendToWmsText, bool exportPz, bool exportPzKor, bool exportMmp, int maxResults, string productSetAsProductAttributeName, string productSetAsProductAttributeValue)
    {
        // With no type enabled, the CTE would get no OR group and would match documents of any
        // type that carry the attribute. An empty list is therefore returned before any lookup or
        // query.
        if (!exportPz && !exportPzKor && !exportMmp)
        {
            return Enumerable.Empty<PurchaseWithProductDbModel>().ToList();
        }

        // The check throws before the query runs when the lookup returns 0, meaning the
        // send-to-WMS value is missing from the attribute dictionary for that document type. The
        // SQL itself filters by attribute name and value text rather than by these ids.
        if (exportPz)
        {
            var wmsActionAttributeIdPz = _xlESActionDictionaryService.GetAttributeDefinitionDictionaryValueIdByValue(connectionString, wmsActionText, sendToWmsText, XlEntityTypeEnum.DOCUMENT_PZ);
            //sprawdzenie czy wartosci w XL jest prawidlowa
            if (wmsActionAttributeIdPz == 0)
            {
                throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.XlAttributeWmsActionClassValueNotFound);
            }

            // PZI is checked under the same exportPz flag, because the PZ branch of
            // GetPurchasesIdsSqlTemplate also admits PZI documents.
            var wmsActionAttributeIdPzi = _xlESActionDictionaryService.GetAttributeDefinitionDictionaryValueIdByValue(connectionString, wmsActionText, sendToWmsText, XlEntityTypeEnum.DOCUMENT_PZI);
            //sprawdzenie czy wartosci w XL jest prawidlowa
            if (wmsActionAttributeIdPzi == 0)
            {
                throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.XlAttributeWmsActionClassValueNotFound);
            }
        }

        if (exportPzKor)
        {
            var wmsActionAttributeIdPzKor = _xlESActionDictionaryService.GetAttributeDefinitionDictionaryValueIdByValue(connectionString, wmsActionText, sendToWmsText, XlEntityTypeEnum.DOCUMENT_PZKOR);
            //sprawdzenie czy wartosci w XL jest prawidlowa
            if (wmsActionAttributeIdPzKor == 0)
            {
                throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.XlAttributeWmsActionClassValueNotFound);
            }
        }

        if (exportMmp)
        {
            var wmsActionAttributeIdMmp = _xlESActionDictionaryService.GetAttributeDefinitionDictionaryValueIdByValue(connectionString, wmsActionText, sendToWmsText, XlEntityTypeEnum.DOCUMENT_MMP);
            //sprawdzenie czy wartosci w XL jest prawidlowa
            if (wmsActionAttributeIdMmp == 0)
            {
                throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.XlAttributeWmsActionClassValueNotFound);
            }
        }

        // This id is used only in the product-attribute left join that decides StockItemType; no
        // zero check is made on it here.
        var productSetAsProductAttributeId = _xlESActionDictionaryService.GetAttributeDefinitionId(connectionString, productSetAsProductAttributeName, XlEntityTypeEnum.STOCK_PRODUCT_SET);

        var purchasesIdsSql = GetPurchasesIdsSqlTemplate(exportMmp, exportPz, exportPzKor);
        var purchasesSql = GetPurchasesSqlTemplate();

        // The CTE text must come first and directly before the SELECT, since a WITH clause defines
        // PurchaseIds_CTE only for the statement that follows it. Only RawSql is taken, so every
        // parameter comes from the object passed below.
        var sql = purchasesIdsSql.RawSql + purchasesSql.RawSql;

        using var connection = new SqlConnection(connectionString);
        await connection.OpenAsync();

        // Dapper expands the productTypes list into one parameter per item for the IN clause. The
        // enum values are sent as their underlying numbers and compared with TrN_GIDTyp and
        // Atr_ObiTyp.
        var results = await connection.QueryAsync<PurchaseWithProductDbModel>(sql, new
        {
            productTypes = _productDbService.GetStockItemTypesToImport(),
            exportMmp,
            exportPz,
            exportPzKor,
            mmp = XlEntityTypeEnum.DOCUMENT_MMP,
            pz = XlEntityTypeEnum.DOCUMENT_PZ,
            pzi = XlEntityTypeEnum.DOCUMENT_PZI,
            pzKor = XlEntityTypeEnum.DOCUMENT_PZKOR,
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
    /// SqlBuilder joins the two Where clauses with AND and wraps all OrWhere clauses in one
    /// parenthesised OR group. The result is name AND value AND (type group OR type group ...).
    /// </summary>
    private SqlBuilder.Template GetPurchasesIdsSqlTemplate(bool exportMmp, bool exportPz, bool exportPzKor)
    {
        // Atrybuty is joined on object number only, so each OR group pins Atr_ObiTyp to the
        // document type. The group by removes duplicates when several attribute rows match one
        // document. Offset 0 with fetch next keeps the oldest maxResults documents by TrN_DataMag.
        var sqlTemplate = @"
                                WITH PurchaseIds_CTE (TrN_GIDNumer)
                                AS
                                (
                                    select TrN_GIDNumer
                                    from [CDN].[TraNag]
                                    JOIN [CDN].[Atrybuty] ON Atr_ObiNumer = TrN_GIDNumer
                                    join [CDN].[AtrybutyKlasy] ON AtK_ID = Atr_AtkId
                                    /**where**/
                                    group by [TrN_GIDNumer], [TrN_DataMag]
                                    order by [TrN_DataMag]
                                    offset 0 rows
                                    fetch next @maxResults rows only
                                )";

        var whereStatement = new SqlBuilder();
        whereStatement.Where($@"[AtK_Nazwa] = @wmsActionText");
        whereStatement.Where($@"Atr_Wartosc = @sendToWmsText");

        // One flag enables both PZ and PZI, and both require TrN_ZwrNumer = 0, so documents with a
        // nonzero TrN_ZwrNumer are left out. The PZKOR and MMP groups have no such condition.
        if (exportPz)
        {
            whereStatement.OrWhere($@"(
                                                    TrN_GIDTyp = @pz
                                                    AND Atr_ObiTyp = @pz
                                                    AND TrN_ZwrNumer = 0
                                            )");
        
            whereStatement.OrWhere($@"(
                                                    TrN_GIDTyp = @pzi
                                                    AND Atr_ObiTyp = @pzi
                                                    AND TrN_ZwrNumer = 0
                                            )");
        }

        if (exportPzKor)
        {
            whereStatement.OrWhere($@"(
                                                    TrN_GIDTyp = @pzKor
                                                    AND Atr_ObiTyp = @pzKor
                                            )");
        
        }

        if (exportMmp)
        {
            whereStatement.OrWhere($@"(
                                                    TrN_GIDTyp = @mmp
                                                    and Atr_ObiTyp = @mmp
                                            )");
        }

        var template = whereStatement.AddTemplate(sqlTemplate);

        return template;
    }

    private SqlBuilder.Template GetPurchasesSqlTemplate()
    {
        // For MMP documents, the supplier id, code and name come from the cdn.Magazyny row at
        // TrN_MagZNumer, and the warehouse comes from TrN_MagDNumer. For other types, the supplier
        // comes from KntKarty and the warehouse from TrN_MagZNumer. The Knt address columns come
        // from KntKarty for MMP too. Names fall back to the code or acronym when they are null or
        // empty.
        var sqlTemplate = $@"
                                        SELECT n.TrN_GIDNumer[DocumentId]
                                                ,TnO_Opis [Comment]
                                                ,(select CDN.NumerDokumentu(n.TrN_GIDTyp, n.TrN_SpiTyp, n.TrN_TrNTyp, n.TrN_TrNNumer, n.TrN_TrNRok, n.TrN_TrNSeria, n.TrN_TrNMiesiac)) [DocumentNumber]
		                                        ,M.MAG_Kod [WarehouseSymbol]
		                                        ,M.[MAG_Nazwa] [WarehouseName]
                                                ,n.TrN_GIDTyp [DocumentType]
                                                ,case
                                                    when n.TrN_GIDTyp = @mmp then n.TrN_MagZNumer
                                                    else n.TrN_KntNumer
                                                 end [SupplierId]
                                                ,case
                                                    when n.TrN_GIDTyp = @mmp then (select top 1 MAG_Kod from cdn.Magazyny where n.TrN_MagZNumer = MAG_GIDNumer)
                                                    else Knt_Akronim
                                                 end [SupplierCode]
		                                        ,case
                                                    when n.TrN_GIDTyp = @mmp then (select top 1 isnull(nullif(MAG_Nazwa,''), MAG_Kod) from cdn.Magazyny where n.TrN_MagZNumer = MAG_GIDNumer)
                                                    else isnull(nullif(Knt_Nazwa1,''), Knt_Akronim)
                                                 end [SupplierName]
	                                            ,Knt_Kraj [SupplierCountry]
	                                            ,Knt_Kraj [SupplierCountryISOCode]
	                                            ,Knt_Ulica [SupplierStreet]
	                                            ,Knt_Miasto [SupplierCity]
                                                ,[Knt_KodP] [SupplierPostCode]
                                                ,[Knt_NipE] [SupplierTaxId]
	                                            ,T.Twr_GIDNumer [ProductGid]
	                                            ,T.Twr_Kod [ProductCode]
	                                            ,CAST(ROUND(TrE_Ilosc,0) AS int) [Quantity]
                                                ,T.Twr_EAN [ProductBarcode]
                                                ,TrE_GIDNumer [ProductLineDocumentId]
                                                ,TrE_GIDLp [ProductLineNo]
                                                ,(select cdn.TSToDate(n.TrN_DataMag,0)) [CreateDate]
                                                ,case
                                                    when (T.Twr_Typ = 2 and A.[Atr_Id] is null) then 2
                                                    else 1
                                                    end [StockItemType]
	                                            FROM cdn.TraNag N
                                                join PurchaseIds_CTE PIds on n.TrN_GIDNumer = PIds.TrN_GIDNumer
	                                            INNER JOIN cdn.TraElem ON TrE_GIDNumer = n.TrN_GIDNumer
		                                        inner join [CDN].[TwrKarty] T on TrE_TwrNumer = T.Twr_GIDNumer
                                                left join [CDN].[TrNOpisy] on TnO_TrnNumer =  n.TrN_GIDNumer
		                                        left join cdn.Magazyny M on (n.TrN_GIDTyp = @mmp and n.TrN_MagDNumer = M.MAG_GIDNumer) or (n.TrN_GIDTyp != @mmp and n.TrN_MagZNumer = M.MAG_GIDNumer)
	                                            LEFT JOIN [CDN].[KntKarty] ON Knt_GIDNumer = N.TrN_KntNumer
                                                left join [CDN].[Atrybuty] A on A.[Atr_ObiNumer] = T.Twr_GIDNumer and A.[Atr_AtkId] = @productSetAsProductAttributeId and LTRIM(RTRIM(A.[Atr_Wartosc])) = @productSetAsProductAttributeValue
	                                            WHERE T.Twr_Archiwalny = 0 and
                                                    T.Twr_Typ in @productTypes";

        var template = new SqlBuilder()
            .AddTemplate(sqlTemplate);

        return template;
    }
}
