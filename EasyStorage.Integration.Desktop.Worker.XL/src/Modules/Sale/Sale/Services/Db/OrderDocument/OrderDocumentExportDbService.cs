/*
 * Reads customer orders flagged for sending to the WMS from the XL database and returns one flat
 * row per order line, with document, customer, address, product and payment columns.
 * GetWithProducts first checks that the flag's dictionary value exists. GetOrderDocuments then
 * joins two SQL pieces into one statement: a CTE that picks up to maxResults flagged order ids,
 * and a select that expands those orders into lines. Both pieces are Dapper SqlBuilder templates.
 * Only their RawSql is used, and every parameter is supplied in a single anonymous object when the
 * query runs.
 */
using Microsoft.Data.SqlClient;
using Dapper;
using EasyStorage.Common.Infrastructure.Exceptions;
using System.Data;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Administration.Dictionary.ES.Services;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Stock.Product.Services.Db;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Models;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Services.Db.OrderDocument;

/// <summary>
/// Order counterpart of the sale document export. It reads customer orders flagged for sending,
/// with the same limit and product filtering.
/// </summary>
public class OrderDocumentExportDbService
{
    /// <summary>
    /// Resolves attribute definition ids and dictionary value ids by name. It is used both for the
    /// guard in GetWithProducts and for the product-set attribute id.
    /// </summary>
    private readonly XLAttributeService _xlESActionDictionaryService;
    private readonly ProductDbService _productDbService;
    public OrderDocumentExportDbService(
        XLAttributeService optimaESActionDictionaryService
        , ProductDbService productDbService
    )
    {
        _xlESActionDictionaryService = optimaESActionDictionaryService;
        _productDbService = productDbService;
    }

    /// <summary>
    /// Returns the order lines to export, or throws EasyStorageBusinessLogicBaseException with
    /// WmsActionProfileNotFound when the flag value cannot be resolved. No connection is opened for
    /// the main query until that check passes.
    /// </summary>
    public async Task<List<SaleWithProductDbModel>> GetWithProducts(string connectionString
        , string wmsActionText
        , string sendToWmsText
        , int maxResults
        , string? productSetAsProductAttributeName
        , string? productSetAsProductAttributeValue
    )
    {

        // The dictionary value is checked against the alternative order entity type, while the
        // queries below filter on the plain order type (@zs).
        var isActionAvaiableForOrderDocuments =
            _xlESActionDictionaryService.GetAttributeDefinitionDictionaryValueIdByValue(connectionString, wmsActionText, sendToWmsText, XlEntityTypeEnum.DOCUMENT_ZS_ALTERNATIVE_TYPE) != 0;
        // A dictionary value id of 0 means no matching value was found. In that case the query
        // would not run at all.
        if (isActionAvaiableForOrderDocuments == false)
            throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.WmsActionProfileNotFound);
        // All arguments are passed through unchanged. The limit and attribute filtering happen in
        // SQL.
        return await GetOrderDocuments(connectionString, wmsActionText, sendToWmsText, maxResults, productSetAsProductAttributeName, productSetAsProductAttributeValue);
    }

    /// <summary>
    /// Builds the combined statement, runs it on a new connection and materialises the rows. Each
    /// row is one order line, so header columns repeat on every line of the same order.
    /// </summary>
    private async Task<List<SaleWithProductDbModel>> GetOrderDocuments(
        string connectionString
        , string wmsActionText
        , string sendToWmsText
        , int maxResults
        , string? productSetAsProductAttributeName
        , string? productSetAsProductAttributeValue)
    {
        // nazwa nie ma wielkiej roli, ponieważ działanie ma być możliwe wszędzie (wartość podawana przez użytkownika w ich notacji)
        var productSetAsProductAttributeId = _xlESActionDictionaryService.GetAttributeDefinitionId(connectionString, productSetAsProductAttributeName, XlEntityTypeEnum.STOCK_PRODUCT_SET);

        // The CTE must come before the line query, which refers to OrderIds_CTE by name.
        var orderIdsSqlTemplate = GetOrdersIdsSqlTemplate();
        var salesSqlTemplate = GetOrdersSqlTemplate();

        // The CTE text ends with ")" and the select begins with "SELECT". The result reads "WITH
        // ... AS (...)SELECT ...", which T-SQL accepts as a single statement.
        var sql = orderIdsSqlTemplate.RawSql + salesSqlTemplate.RawSql;

        // The connection is local to this call, and one round trip returns everything.
        using var connection = new SqlConnection(connectionString);
        await connection.OpenAsync();

        // Dapper binds each member of the anonymous object to the @name of the same spelling used
        // in either template. It expands the productTypes collection into a parameter list for the
        // IN clause.
        var results = await connection.QueryAsync<SaleWithProductDbModel>(sql, new
        {
            zsAlternativeType = XlEntityTypeEnum.DOCUMENT_ZS_ALTERNATIVE_TYPE,
            productTypes = _productDbService.GetStockItemTypesToImport(),
            zs = XlEntityTypeEnum.DOCUMENT_ZS,
            wmsActionText,
            sendToWmsText,
            maxResults,
            productSetAsProductAttributeId,
            productSetAsProductAttributeValue
        });

        // The using declaration still disposes the connection if QueryAsync throws.
        await connection.CloseAsync();

        // Rows keep whatever order SQL Server returns, because the outer select has no order by.
        // The CTE's date ordering only decides which orders fall inside the limit.
        return results.ToList();
    }

    /// <summary>
    /// Unlike the sale CTE, orders are limited oldest issue date first. The date is in the group by
    /// only so that it can be used in the order by.
    /// </summary>
    private SqlBuilder.Template GetOrdersIdsSqlTemplate()
    {
        // The CTE may contain an order by only because OFFSET/FETCH is present. With maxResults =
        // 50, the 50 oldest flagged orders are selected, and every line of each of them is
        // returned later. The limit counts orders, not lines.
        var containerSql = @"
                                WITH OrderIds_CTE (ZaN_GIDNumer)
                                AS
                                (
                                    select ZaN_GIDNumer
                                    from [CDN].[ZamNag]
                                    left JOIN [CDN].[Atrybuty] ON Atr_ObiNumer = ZaN_GIDNumer
                                    left join [CDN].[AtrybutyKlasy] ON AtK_ID = Atr_AtkId
                                    /**where**/
                                    group by [ZaN_GIDNumer], [ZaN_DataWystawienia]
                                    order by [ZaN_DataWystawienia]
                                    offset 0 rows
                                    fetch next @maxResults rows only
                                )";

        // The builder's Where calls have no parameters of their own. Values such as @wmsActionText
        // come from the object passed to QueryAsync.
        var builder = new SqlBuilder();

        // All four conditions are ANDed, which makes the left joins act as inner joins, so only
        // orders with the matching flag attribute are returned.
        builder.Where("[AtK_Nazwa] = @wmsActionText");
        // The attribute value must equal the send-to-WMS text exactly. An order whose flag holds
        // any other value is excluded.
        builder.Where("Atr_Wartosc = @sendToWmsText");
        // Restricting the attribute's object type matters because Atr_ObiNumer alone could match
        // attributes of other entity kinds that share the same number.
        builder.Where("Atr_ObiTyp = @zs");
        builder.Where("ZaN_GIDTyp = @zs");

        var builderTemplate = builder.AddTemplate(containerSql);

        return builderTemplate;
    }

    /// <summary>
    /// The document number is built from the alternative order type with 0 as the second argument
    /// instead of the stored type. Shipping fields have no fallback to the contractor here; the
    /// one-time address columns are filled only when a KntAdresy row of type 896 matches the
    /// order's address reference.
    /// </summary>
    private SqlBuilder.Template GetOrdersSqlTemplate()
    {

        // A product of type 2 gets StockItemType 2 unless it has the product-set attribute with
        // the configured value, in which case it gets 1. For example, Twr_Typ 2 with no matching
        // attribute gives 2, while Twr_Typ 2 with a match gives 1. The stored attribute value is
        // trimmed before comparison but the parameter is not, and a null parameter never matches,
        // so every type-2 product then maps to 2. Quantity is rounded to a whole number: 2.4
        // becomes 2.
        var builder = new SqlBuilder();
        // Joining ZamPlat repeats each line once per payment row, so an order with two payment
        // rows returns every line twice. AmountValue is the gross total summed in a subquery
        // first, so it is not multiplied by the line count.
        var builderTemplate = builder.AddTemplate(@"SELECT n.ZaN_GIDNumer[DocumentId]
	                                            ,(select CDN.NumerDokumentu(@zsAlternativeType, 0, ZaN_ZamTyp, ZaN_ZamNumer, ZaN_ZamRok, ZaN_ZamSeria, ZaN_ZamMiesiac)) [DocumentNumber]
                                                ,ZnO_Opis [Comment]
		                                        ,M.MAG_Kod [WarehouseSymbol]
		                                        ,M.[MAG_Nazwa] [WarehouseName]
                                                ,n.ZaN_GIDTyp [DocumentType]
                                                ,Kontrahent.Knt_Akronim [InvoiceCustomerCode]
		                                        ,COALESCE(nullif(Kontrahent.Knt_Nazwa1,''), Kontrahent.Knt_Akronim) [InvoiceCustomerName]
	                                            ,Kontrahent.Knt_Kraj [InvoiceCustomerCountry]
	                                            ,Kontrahent.Knt_Kraj [InvoiceCustomerCountryISOCode]
	                                            ,Kontrahent.Knt_Ulica [InvoiceCustomerStreet]
	                                            ,Kontrahent.Knt_Miasto [InvoiceCustomerCity]
                                                ,Kontrahent.[Knt_KodP] [InvoiceCustomerPostCode]
                                                ,Kontrahent.[Knt_NipE] [InvoiceCustomerTaxId]
                                                ,Odbiorca.Knt_Akronim [ShippingCustomerCode]
		                                        ,COALESCE(
                                                            NULLIF(Odbiorca.Knt_Nazwa1, ''),
                                                            Odbiorca.Knt_Akronim
                                                        ) [ShippingCustomerName]
	                                            ,Odbiorca.Knt_Kraj [ShippingCustomerCountry]
	                                            ,Odbiorca.Knt_Kraj [ShippingCustomerCountryISOCode]
	                                            ,Odbiorca.Knt_Ulica [ShippingCustomerStreet]
	                                            ,Odbiorca.Knt_Miasto [ShippingCustomerCity]
                                                ,Odbiorca.[Knt_KodP] [ShippingCustomerPostCode]
                                                ,Odbiorca.[Knt_NipE] [ShippingCustomerTaxId]
                                                ,KAdresy.KnA_Akronim [OneTimeShippingCustomerCode]
		                                        ,COALESCE(
                                                            NULLIF(KAdresy.KnA_Nazwa1, ''),
                                                            KAdresy.KnA_Akronim
                                                        ) [OneTimeShippingCustomerName]
	                                            ,KAdresy.KnA_Telefon1 [OneTimeShippingCustomerPhoneNumber]
	                                            ,KAdresy.KnA_EMail [OneTimeShippingCustomerEmail]
	                                            ,KAdresy.KnA_Kraj [OneTimeShippingCustomerCountry]
	                                            ,KAdresy.KnA_Kraj [OneTimeShippingCustomerCountryISOCode]
	                                            ,KAdresy.KnA_Ulica [OneTimeShippingCustomerStreet]
	                                            ,KAdresy.KnA_Miasto [OneTimeShippingCustomerCity]
	                                            ,KAdresy.KnA_Adres [OneTimeShippingCustomerPickupPointId]
                                                ,KAdresy.[KnA_KodP] [OneTimeShippingCustomerPostCode]
                                                ,KAdresy.[KnA_NipE] [OneTimeShippingCustomerTaxId]
	                                            ,T.Twr_GIDNumer [ProductGid]
	                                            ,T.Twr_Kod [ProductCode]
	                                            ,CAST(ROUND(ZaE_Ilosc,0) AS int) [Quantity]
                                                ,T.Twr_EAN [ProductBarcode]
                                                ,ZaE_GIDNumer [ProductLineDocumentId]
                                                ,ZaE_GIDLp [ProductLineNo]
	                                            ,(
		                                            SELECT TOP(1) ope.Ope_Nazwisko
										            from cdn.OpeKarty ope
										            where ope.Ope_GIDNumer = Kontrahent.Knt_OpeNumer
	                                                ) [ResponsiblePerson]
                                                ,(select cdn.TSToDate(n.[ZaN_DataWystawienia],0)) [CreateDate]
                                                ,N.[ZaN_SpDostawy] [ShippingType]
                                                ,case
                                                    when (T.Twr_Typ = 2 and A.[Atr_Id] is null) then 2
                                                    else 1
                                                    end [StockItemType]
                                                ,N.[ZaN_SpDostawy] [DeliveryMethod]
                                                ,ov.AmountValue [AmountValue]
                                                ,N.ZaN_Waluta [AmountCurrency]
                                                ,N.ZaN_FormaNazwa [PaymentType1]
                                                ,zp.ZaP_FormaNazwa [PaymentType2]
	                                            FROM cdn.[ZamNag] N
                                                join OrderIds_CTE OIds on N.ZaN_GIDNumer = OIds.ZaN_GIDNumer
	                                            INNER JOIN cdn.ZamElem ON ZaE_GIDNumer = n.ZaN_GIDNumer
		                                        inner join [CDN].[TwrKarty] T on ZaE_TwrNumer = T.Twr_GIDNumer
                                                left join [CDN].[ZaNOpisy] on ZnO_ZamNumer = n.ZaN_GIDNumer
		                                        left join cdn.Magazyny M on n.ZaN_MagNumer = M.MAG_GIDNumer
	                                            LEFT JOIN [CDN].[KntKarty] Kontrahent ON Kontrahent.Knt_GIDNumer = N.ZaN_KntNumer
	                                            LEFT JOIN [CDN].[KntKarty] Odbiorca ON Odbiorca.Knt_GIDNumer = N.ZaN_KnDNumer
                                                left join [CDN].[Atrybuty] A on A.[Atr_ObiNumer] = T.Twr_GIDNumer and A.[Atr_AtkId] = @productSetAsProductAttributeId and LTRIM(RTRIM(A.[Atr_Wartosc])) = @productSetAsProductAttributeValue
                                                left join [CDN].[KntAdresy] KAdresy on KAdresy.KnA_GIDNumer = N.ZaN_AdWNumer and KAdresy.KnA_GIDLp = N.ZaN_AdWLp and KAdresy.KnA_GIDTyp = 896 -- adres kontrahenta, inny
                                                left join (
                                                    select
                                                        zv.ZaV_GIDNumer,
                                                        sum(zv.ZaV_Brutto) as [AmountValue]
                                                    from [CDN].[ZamVat] zv
                                                    group by zv.ZaV_GIDNumer
                                                ) ov on ov.ZaV_GIDNumer = N.ZaN_GIDNumer
                                                left join [CDN].[ZamPlat] zp on zp.ZaP_GIDNumer = n.ZaN_GIDNumer
                                                where T.Twr_Typ in @productTypes
");

        // The customer, address, warehouse and description joins are all left joins, so their
        // columns can be null on a returned row. The inner joins to ZamElem and TwrKarty, together
        // with the product type filter, drop any order that has no matching lines. Name columns
        // fall back to the acronym: an empty Knt_Nazwa1 with acronym ABC yields ABC. Both the
        // country and the country ISO code columns read the same Kraj field.
        return builderTemplate;
    }
}
