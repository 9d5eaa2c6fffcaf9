/*
 * Reads documents marked for sending by an attribute from the CDN tables of an XL database,
 * returning one flat row per document line with header, product, warehouse and customer data.
 * GetWithProducts first confirms, for each requested document kind (WZ, FS without WZ, MMW, RW),
 * that the action attribute has the requested value defined for that entity type. GetSaleDocuments
 * then resolves the product-set attribute id and joins two Dapper SqlBuilder templates into one
 * batch. The first template is a CTE that picks up to maxResults header ids, and the second
 * selects the lines of those headers.
 */
using System.Data;
using Dapper;
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Administration.Dictionary.ES.Services;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Models;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Stock.Product.Services.Db;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Services.Db.SaleDocument;

/// <summary>
/// Keeps no state besides its two injected services. Each query opens and disposes its own
/// SqlConnection, so one instance can serve repeated calls.
/// </summary>
public class SaleDocumentExportDbService
{
    /// <summary>
    /// Used both for the action-value checks and for resolving the product-set attribute definition
    /// id.
    /// </summary>
    private readonly XLAttributeService _xlESActionDictionaryService;
    private readonly ProductDbService _productDbService;

    public SaleDocumentExportDbService(
        XLAttributeService optimaESActionDictionaryService
        , ProductDbService productDbService
    )
    {
        _xlESActionDictionaryService = optimaESActionDictionaryService;
        _productDbService = productDbService;
    }

    /// <summary>
    /// Aby zwrócić wszystkie wymagane dokumenty (wz, fs, mm, rw) należy ustawić oczekiwane parametry tj. exportWz, exportFsWithoutWz, exportMm, exportRw
    /// </summary>
    public async Task<List<SaleWithProductDbModel>> GetWithProducts(string connectionString
        , bool exportWz
        , bool exportFsWithoutWz
        , bool exportMm
        , bool exportRw
        , string wmsActionText
        , string sendToWmsText
        , int maxResults
        , string? productSetAsProductAttributeName
        , string? productSetAsProductAttributeValue
    )
    {
        // With no kind requested, a new empty list comes back and the database is never touched,
        // so callers never receive null.
        if (exportWz == false && exportMm == false && exportFsWithoutWz == false && exportRw == false) return Enumerable.Empty<SaleWithProductDbModel>().ToList();

        // Each enabled kind is checked against its own entity type, and a returned id of 0 counts
        // as undefined. One failure aborts the whole export before any query runs. For example,
        // with exportWz and exportMm set, a defined WZ value but a 0 for MMW throws, and no WZ
        // documents are returned either.
        if (exportWz)
        {
            var isWzActionAvailable = _xlESActionDictionaryService.GetAttributeDefinitionDictionaryValueIdByValue(connectionString, wmsActionText, sendToWmsText, XlEntityTypeEnum.DOCUMENT_WZ) != 0;
            if (isWzActionAvailable == false)
                throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.WmsActionProfileNotFound);
        }
        if (exportFsWithoutWz)
        {
            var isActionAvailableForFsWithoutWz = _xlESActionDictionaryService.GetAttributeDefinitionDictionaryValueIdByValue(connectionString, wmsActionText, sendToWmsText, XlEntityTypeEnum.DOCUMENT_FS) != 0;
            if (isActionAvailableForFsWithoutWz == false)
                throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.WmsActionProfileNotFound);

        }
        if (exportMm)
        {
            var isMmActionAvailable = _xlESActionDictionaryService.GetAttributeDefinitionDictionaryValueIdByValue(connectionString, wmsActionText, sendToWmsText, XlEntityTypeEnum.DOCUMENT_MMW) != 0;
            if (isMmActionAvailable == false)
                throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.WmsActionProfileNotFound);
        }
        if (exportRw)
        {
            var isRwActionAvailable = _xlESActionDictionaryService.GetAttributeDefinitionDictionaryValueIdByValue(connectionString, wmsActionText, sendToWmsText, XlEntityTypeEnum.DOCUMENT_RW) != 0;
            if (isRwActionAvailable == false)
                throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.WmsActionProfileNotFound);
        }
        // The flags pass through unchanged because they decide which OR branches the id query
        // contains.
        return await GetSaleDocuments(connectionString
            , exportWz
            , exportFsWithoutWz
            , exportMm
            , exportRw
            , wmsActionText
            , sendToWmsText
            , maxResults
            , productSetAsProductAttributeName
            , productSetAsProductAttributeValue);
    }

    /// <summary>
    /// Runs a single round trip. It resolves the product-set attribute id, builds the combined SQL,
    /// binds every parameter both templates use, and materialises the rows.
    /// </summary>
    private async Task<List<SaleWithProductDbModel>> GetSaleDocuments(
        string connectionString
        , bool exportWz
        , bool exportFsWithoutWz
        , bool exportMm
        , bool exportRw
        , string wmsActionText
        , string sendToWmsText
        , int maxResults
        , string? productSetAsProductAttributeName
        , string? productSetAsProductAttributeValue)
    {
        // nazwa nie ma wielkiej rołe, ponieważ działanie ma być moliwe wszędzie (wartość podawana przez użytkownika w ich notacji)

        var productSetAsProductAttributeId = _xlESActionDictionaryService.GetAttributeDefinitionId(connectionString, productSetAsProductAttributeName, XlEntityTypeEnum.STOCK_PRODUCT_SET);

        // Arguments follow the helper's own parameter order, with exportFsWithoutWz first.
        // Swapping positions here would swap which document kinds are filtered.
        var saleIdsSqlTemplate = GetSalesIdsSqlTemplate(exportFsWithoutWz, exportWz, exportMm, exportRw);
        var salesSqlTemplate = GetSalesSqlTemplate();

        var sql = saleIdsSqlTemplate.RawSql + salesSqlTemplate.RawSql;

        // The using declaration disposes the connection even when QueryAsync throws; the explicit
        // CloseAsync below only runs on success.
        using var connection = new SqlConnection(connectionString);
        await connection.OpenAsync();

        // Dapper expands the productTypes list for the "in @productTypes" clause and sends the
        // enum values as their underlying integers.
        var results = await connection.QueryAsync<SaleWithProductDbModel>(sql, new
        {
            productTypes = _productDbService.GetStockItemTypesToImport(),
            mm = XlEntityTypeEnum.DOCUMENT_MMW,
            exportWz,
            wz = XlEntityTypeEnum.DOCUMENT_WZ,
            exportFsWithoutWz,
            fs = XlEntityTypeEnum.DOCUMENT_FS,
            rw = XlEntityTypeEnum.DOCUMENT_RW,
            wmsActionText,
            sendToWmsText,
            maxResults,
            productSetAsProductAttributeId,
            productSetAsProductAttributeValue,
        });

        // Closing before ToList is fine because Dapper's QueryAsync buffers all rows by default.
        await connection.CloseAsync();

        // Header fields repeat on every row. A document with three qualifying lines yields three
        // models sharing DocumentId, DocumentNumber and customer data.
        return results.ToList();
    }

    /// <summary>
    /// Dapper's SqlBuilder joins the Where clauses with AND and puts all OrWhere clauses in one
    /// parenthesised OR group, which is then ANDed on. The result is: TrN_ZwrNumer = 0 AND name AND
    /// value AND (WZ branch OR FS branch …). If every flag were false the OR group would be absent,
    /// and every kind would match. GetWithProducts returns early in that case.
    /// </summary>
    private SqlBuilder.Template GetSalesIdsSqlTemplate(bool exportFsWithoutWz, bool exportWz, bool exportMm, bool exportRw)
    {
        // The attribute join matches on object number only. GROUP BY collapses several attribute
        // rows of one header into a single id. SQL Server allows ORDER BY inside a CTE only with
        // OFFSET/FETCH, which here also caps the set at the lowest maxResults ids. For example,
        // with maxResults 50, ids are sorted ascending and the first 50 are kept.
        var containerSql = @"
                                WITH SaleIds_CTE (TrN_GIDNumer)
                                AS
                                (
                                    select TrN_GIDNumer
                                    from [CDN].[TraNag]
                                    left JOIN [CDN].[Atrybuty] ON Atr_ObiNumer = TrN_GIDNumer
                                    left join [CDN].[AtrybutyKlasy] ON AtK_ID = Atr_AtkId
                                    /**where**/
                                    group by [TrN_GIDNumer]
                                    order by [TrN_GIDNumer]
                                    offset 0 rows
                                    fetch next @maxResults rows only
                                )";

        var builder = new SqlBuilder();

        // Only headers whose TrN_ZwrNumer is 0 qualify, regardless of document kind.
        builder.Where("TrN_ZwrNumer = 0");
        // These two conditions filter on the attribute-class name and the attribute value. Because
        // they sit in WHERE, the left joins act like inner joins, and headers without the
        // attribute drop out.
        builder.Where("[AtK_Nazwa] = @wmsActionText");
        builder.Where("Atr_Wartosc = @sendToWmsText");

        if (exportWz)
        {
            // Each branch also requires Atr_ObiTyp to equal the header type. An attribute row with
            // the same object number but another object type therefore does not select the header.
            builder.OrWhere(@"(
                                                TrN_GIDTyp  = @wz
                                                and
                                                Atr_ObiTyp = @wz
                                            )");
        }

        if (exportFsWithoutWz)
        {
            // Unlike the other branches, FS also requires TrN_SpiTyp to equal the FS type.
            builder.OrWhere(@"(
                                                    TrN_GIDTyp  = @fs
                                                    and TrN_SpiTyp = @fs
                                                    and Atr_ObiTyp = @fs
                                            )");
        }

        if (exportMm)
        {
            builder.OrWhere(@"(
                                                TrN_GIDTyp  = @mm
                                                and Atr_ObiTyp = @mm
                                            )");
        }

        if (exportRw)
        {
            builder.OrWhere(@"(
                                                TrN_GIDTyp  = @rw
                                                and
                                                Atr_ObiTyp = @rw
                                            )");
        }

        var builderTemplate = builder.AddTemplate(containerSql);

        return builderTemplate;
    }

    private SqlBuilder.Template GetSalesSqlTemplate()
    {
        var builder = new SqlBuilder();
        // For MMW documents, customer code and name come from the warehouse in TrN_MagDNumer, with
        // the name falling back to the code when empty; other kinds use the contractor. Shipping
        // fields prefer the recipient (TrN_KnDNumer) and fall back to the contractor, but only on
        // NULL, so an empty recipient street is kept. Quantity is rounded and cast to int, so 2.5
        // becomes 3. StockItemType is 2 only for Twr_Typ 2 without a matching trimmed product-set
        // value, otherwise 1. Inner joins and the product filter drop documents that have no
        // non-archived lines of an allowed type.
        var builderTemplate = builder.AddTemplate(@"
                                        SELECT TRN.TrN_GIDNumer [RelatedDocumentId]
	                                            ,(select CDN.NumerDokumentu(TRN.TrN_GIDTyp, TRN.TrN_SpiTyp, TRN.TrN_TrNTyp, TRN.TrN_TrNNumer, TRN.TrN_TrNRok, TRN.TrN_TrNSeria, TRN.TrN_TrNMiesiac)) [RelatedDocumentNumber]
	                                            ,n.TrN_GIDNumer[DocumentId]
                                                ,TnO_Opis [Comment]
                                                ,(select CDN.NumerDokumentu(n.TrN_GIDTyp, n.TrN_SpiTyp, n.TrN_TrNTyp, n.TrN_TrNNumer, n.TrN_TrNRok, n.TrN_TrNSeria, n.TrN_TrNMiesiac)) [DocumentNumber]
		                                        ,M.MAG_Kod [WarehouseSymbol]
		                                        ,M.[MAG_Nazwa] [WarehouseName]
                                                ,n.TrN_GIDTyp [DocumentType]
                                                ,case
                                                    when n.TrN_GIDTyp = @mm then (select top 1 MAG_Kod from cdn.Magazyny where n.TrN_MagDNumer = MAG_GIDNumer)
                                                    else Kontrahent.Knt_Akronim
                                                 end [InvoiceCustomerCode]
		                                        ,case
                                                    when n.TrN_GIDTyp = @mm then (select top 1 isnull(nullif(MAG_Nazwa,''), MAG_Kod) from cdn.Magazyny where n.TrN_MagDNumer = MAG_GIDNumer)
                                                    else isnull(nullif(Kontrahent.Knt_Nazwa1,''), Kontrahent.Knt_Akronim)
                                                 end [InvoiceCustomerName]
	                                            ,Kontrahent.Knt_Kraj [InvoiceCustomerCountry]
	                                            ,Kontrahent.Knt_Kraj [InvoiceCustomerCountryISOCode]
	                                            ,Kontrahent.Knt_Ulica [InvoiceCustomerStreet]
	                                            ,Kontrahent.Knt_Miasto [InvoiceCustomerCity]
                                                ,Kontrahent.[Knt_KodP] [InvoiceCustomerPostCode]
                                                ,Kontrahent.[Knt_NipE] [InvoiceCustomerTaxId]
                                                ,case
                                                    when n.TrN_GIDTyp = @mm then (select top 1 MAG_Kod from cdn.Magazyny where n.TrN_MagDNumer = MAG_GIDNumer)
                                                    else COALESCE(Odbiorca.Knt_Akronim,Kontrahent.Knt_Akronim)
                                                 end [ShippingCustomerCode]
		                                        ,case
                                                    when n.TrN_GIDTyp = @mm then (select top 1 isnull(nullif(MAG_Nazwa,''), MAG_Kod) from cdn.Magazyny where n.TrN_MagDNumer = MAG_GIDNumer)
                                                    ELSE
                                                        COALESCE(
                                                            NULLIF(Odbiorca.Knt_Nazwa1, ''),        -- 1. Odbiorca - najpierw Knt_Nazwa1
                                                            Odbiorca.Knt_Akronim,                   -- 2. Jeśli brak Knt_Nazwa1, wybierz Knt_Akronim dla odbiorcy
                                                            NULLIF(Kontrahent.Knt_Nazwa1, ''),      -- 3. Alternatywnie Kontrahent - Knt_Nazwa1
                                                            Kontrahent.Knt_Akronim                  -- 4. Na końcu Kontrahent - Knt_Akronim
                                                        )
                                                END  [ShippingCustomerName]
	                                            ,COALESCE(Odbiorca.Knt_Kraj,Kontrahent.Knt_Kraj) [ShippingCustomerCountry]
	                                            ,COALESCE(Odbiorca.Knt_Kraj,Kontrahent.Knt_Kraj) [ShippingCustomerCountryISOCode]
	                                            ,COALESCE(Odbiorca.Knt_Ulica,Kontrahent.Knt_Ulica) [ShippingCustomerStreet]
	                                            ,COALESCE(Odbiorca.Knt_Miasto,Kontrahent.Knt_Miasto) [ShippingCustomerCity]
                                                ,COALESCE(Odbiorca.[Knt_KodP],Kontrahent.[Knt_KodP]) [ShippingCustomerPostCode]
                                                ,COALESCE(Odbiorca.[Knt_NipE],Kontrahent.[Knt_NipE]) [ShippingCustomerTaxId]
	                                            ,T.Twr_GIDNumer [ProductGid]
	                                            ,T.Twr_Kod [ProductCode]
	                                            ,CAST(ROUND(TrE_Ilosc,0) AS int) [Quantity]
                                                ,T.Twr_EAN [ProductBarcode]
                                                ,TrE_GIDNumer [ProductLineDocumentId]
                                                ,TrE_GIDLp [ProductLineNo]
	                                            ,(
		                                            SELECT TOP(1) ope.Ope_Nazwisko
										            from cdn.OpeKarty ope
										            where ope.Ope_GIDNumer = Kontrahent.Knt_OpeNumer
	                                                ) [ResponsiblePerson]
                                                ,(select cdn.TSToDate(n.TrN_DataMag,0)) [CreateDate]
                                                ,case
                                                    when (T.Twr_Typ = 2 and A.[Atr_Id] is null) then 2
                                                    else 1
                                                    end [StockItemType]
                                                ,N.TrN_SposobDostawy as [DeliveryMethod]
                                                ,N.TrN_NettoR + N.TrN_VatR as [AmountValue]
                                                ,N.TrN_Waluta as [AmountCurrency]
                                                ,N.TrN_FormaNazwa as [PaymentType1]
	                                            FROM cdn.TraNag N
                                                join SaleIds_CTE SIds on n.TrN_GIDNumer = SIds.TrN_GIDNumer
	                                            INNER JOIN cdn.TraElem ON TrE_GIDNumer = n.TrN_GIDNumer
		                                        inner join [CDN].[TwrKarty] T on TrE_TwrNumer = T.Twr_GIDNumer
                                                left join [CDN].[TrNOpisy] on TnO_TrnNumer =  n.TrN_GIDNumer
		                                        left join cdn.TraNag TRN on n.TrN_RelNumer = TRN.TrN_GIDNumer
		                                        left join cdn.Magazyny M on n.TrN_MagZNumer = M.MAG_GIDNumer
	                                            LEFT JOIN [CDN].[KntKarty] Kontrahent ON Kontrahent.Knt_GIDNumer = N.TrN_KntNumer
	                                            LEFT JOIN [CDN].[KntKarty] Odbiorca ON Odbiorca.Knt_GIDNumer = N.TrN_KnDNumer
                                                left join [CDN].[Atrybuty] A on A.[Atr_ObiNumer] = T.Twr_GIDNumer and A.[Atr_AtkId] = @productSetAsProductAttributeId and LTRIM(RTRIM(A.[Atr_Wartosc])) = @productSetAsProductAttributeValue
	                                            WHERE T.Twr_Archiwalny = 0 and
                                                    T.Twr_Typ in @productTypes");

        return builderTemplate;
    }
}
