/*
 * Exports complaint documents from the XL database that are marked for sending to the WMS, as flat
 * rows with one row per complaint line joined with customer, warehouse and product data.
 * GetWithProducts first checks that the action dictionary value exists. GetComplaintDocuments then
 * resolves the product-set attribute id and runs one batch built from two templates: a CTE picking
 * up to maxResults marked complaint ids, followed by a SELECT that expands those ids into their
 * lines. Both parts share one anonymous parameter object, and each call opens its own connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Dapper;
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Administration.Dictionary.ES.Services;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Models;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Stock.Product.Services.Db;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Services.Db.ComplaintDocument;

public class ComplaintDocumentExportDbService
{
    /// <summary>
    /// Looks up XL attribute definitions and dictionary values; it serves both the existence check
    /// and the product-set attribute id.
    /// </summary>
    private readonly XLAttributeService _xlESActionDictionaryService;

    private readonly ProductDbService _productDbService;

    public ComplaintDocumentExportDbService(XLAttributeService optimaESActionDictionaryService, ProductDbService productDbService)
    {
        _xlESActionDictionaryService = optimaESActionDictionaryService;
        _productDbService = productDbService;
    }

    /// <summary>
    /// The action value lookup must succeed before any complaint rows are read; maxResults caps the
    /// number of complaints, not the number of returned rows.
    /// </summary>
    public async Task<List<SaleWithProductDbModel>> GetWithProducts(string connectionString, string wmsActionText, string sendToWmsText, int maxResults, string productSetAsProductAttributeName, string productSetAsProductAttributeValue)
    {
        // The dictionary value for the action text and send text on complaint documents is
        // resolved only to prove it exists; a result of 0 is treated as missing and aborts with
        // ESActionNotFound before the export query runs.
        if (_xlESActionDictionaryService.GetAttributeDefinitionDictionaryValueIdByValue(connectionString, wmsActionText, sendToWmsText, XlEntityTypeEnum.DOCUMENT_RLS) == 0)
        {
            throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.ESActionNotFound);
        }
        return await GetComplaintDocuments(connectionString, wmsActionText, sendToWmsText, maxResults, productSetAsProductAttributeName, productSetAsProductAttributeValue);
    }

    private async Task<List<SaleWithProductDbModel>> GetComplaintDocuments(string connectionString, string wmsActionText, string sendToWmsText, int maxResults, string productSetAsProductAttributeName, string productSetAsProductAttributeValue)
    {
        // Id of the product-set attribute definition, bound as @productSetAsProductAttributeId in
        // the line query's attribute join that decides StockItemType.
        int productSetAsProductAttributeId = _xlESActionDictionaryService.GetAttributeDefinitionId(connectionString, productSetAsProductAttributeName, XlEntityTypeEnum.STOCK_PRODUCT_SET);
        SqlBuilder.Template complaintsIdsSqlTemplate = GetComplaintsIdsSqlTemplate();
        SqlBuilder.Template complaintsSqlTemplate = GetComplaintsSqlTemplate();
        string sql = complaintsIdsSqlTemplate.RawSql + complaintsSqlTemplate.RawSql;
        using SqlConnection sqlConnection = new SqlConnection(connectionString);
        await sqlConnection.OpenAsync();
        // Dapper expands the productTypes collection in "in @productTypes" into one parameter per
        // item and sends the enum rls as its integer value. With maxResults 10 and three
        // qualifying lines per complaint, up to 30 rows come back.
        IEnumerable<SaleWithProductDbModel> obj = await sqlConnection.QueryAsync<SaleWithProductDbModel>(sql, new
        {
            rls = XlEntityTypeEnum.DOCUMENT_RLS,
            productTypes = _productDbService.GetStockItemTypesToImport(),
            wmsActionText = wmsActionText,
            sendToWmsText = sendToWmsText,
            maxResults = maxResults,
            productSetAsProductAttributeId = productSetAsProductAttributeId,
            productSetAsProductAttributeValue = productSetAsProductAttributeValue
        }, null, null, null);
        List<SaleWithProductDbModel> result = obj.ToList();
        await sqlConnection.CloseAsync();
        return result;
    }

    private SqlBuilder.Template GetComplaintsIdsSqlTemplate()
    {
        // The where clauses on attribute columns drop rows where the left joins found nothing, and
        // GROUP BY collapses a complaint with several matching attribute rows into one id. SQL
        // Server accepts ORDER BY inside a CTE only together with TOP, OFFSET or FOR XML, hence
        // offset 0 rows. Complaints with the oldest issue date are taken first.
        string rawSql = "\r\n                                WITH ComplaintIds_CTE (RLN_Id)\r\n                                AS\r\n                                (\r\n                                    select RLN_Id\r\n                                    from [CDN].[ReklNag]\r\n                                    left JOIN [CDN].[Atrybuty] ON Atr_ObiNumer = RLN_Id\r\n                                    left join [CDN].[AtrybutyKlasy] ON AtK_ID = Atr_AtkId\r\n                                    /**where**/\r\n                                    group by [RLN_Id], [RLN_DataWyst]\r\n                                    order by [RLN_DataWyst]\r\n                                    offset 0 rows\r\n                                    fetch next @maxResults rows only\r\n                                )";
        SqlBuilder obj = new SqlBuilder();
        // The attribute class name must equal the action text and its value the send text.
        // Atr_ObiTyp and RLN_Typ are both bound to the complaint type, so the attribute must
        // belong to a complaint and only complaint headers are kept.
        obj.Where("[AtK_Nazwa] = @wmsActionText");
        obj.Where("Atr_Wartosc = @sendToWmsText");
        obj.Where("Atr_ObiTyp = @rls");
        obj.Where("RLN_Typ = @rls");
        return obj.AddTemplate(rawSql);
    }

    private SqlBuilder.Template GetComplaintsSqlTemplate()
    {
        // Expands each selected complaint id into one row per ReklElem line whose product is not
        // archived and has an allowed type. A complaint without such lines yields no rows yet
        // still used a slot of maxResults. Shipping fields take the recipient card (RLN_KnDNumer)
        // and fall back to the customer card (RLN_KntNumer) column by column. For StockItemType, a
        // Twr_Typ 2 product whose set attribute has the trimmed value
        // productSetAsProductAttributeValue gets 1, and the same product without that value gets
        // 2.
        string rawSql = "SELECT n.RLN_Id [DocumentId]\r\n\t                                            ,(select CDN.NumerDokumentu(@rls, 0, RLN_Typ, RLN_Numer, RLN_Rok, RLN_Seria, RLN_Miesiac)) [DocumentNumber]\r\n                                                ,RLN_Opis [Comment]\r\n\t\t                                        ,M.MAG_Kod [WarehouseSymbol]\r\n\t\t                                        ,M.[MAG_Nazwa] [WarehouseName]\r\n                                                ,n.RLN_Typ [DocumentType]\r\n                                                ,Kontrahent.Knt_Akronim [InvoiceCustomerCode]\r\n\t\t                                        ,isnull(nullif(Kontrahent.Knt_Nazwa1,''), Kontrahent.Knt_Akronim) [InvoiceCustomerName]\r\n\t                                            ,Kontrahent.Knt_Kraj [InvoiceCustomerCountry]\r\n\t                                            ,Kontrahent.Knt_Kraj [InvoiceCustomerCountryISOCode]\r\n\t                                            ,Kontrahent.Knt_Ulica [InvoiceCustomerStreet]\r\n\t                                            ,Kontrahent.Knt_Miasto [InvoiceCustomerCity]\r\n                                                ,Kontrahent.[Knt_KodP] [InvoiceCustomerPostCode]\r\n                                                ,Kontrahent.[Knt_NipE] [InvoiceCustomerTaxId]\r\n                                                ,COALESCE(Odbiorca.Knt_Akronim,Kontrahent.Knt_Akronim) [ShippingCustomerCode]\r\n\t\t                                        ,COALESCE(\r\n                                                            NULLIF(Odbiorca.Knt_Nazwa1, ''),        -- 1. Odbiorca - najpierw Knt_Nazwa1\r\n                                                            Odbiorca.Knt_Akronim,                   -- 2. Jeśli brak Knt_Nazwa1, wybierz Knt_Akronim dla odbiorcy\r\n                                                            NULLIF(Kontrahent.Knt_Nazwa1, ''),      -- 3. Alternatywnie Kontrahent - Knt_Nazwa1\r\n                                                            Kontrahent.Knt_Akronim                  -- 4. Na końcu Kontrahent - Knt_Akronim\r\n                                                 ) [ShippingCustomerName]\r\n\t                                            ,COALESCE(Odbiorca.Knt_Kraj,Kontrahent.Knt_Kraj) [ShippingCustomerCountry]\r\n\t                                            ,COALESCE(Odbiorca.Knt_Kraj,Kontrahent.Knt_Kraj) [ShippingCustomerCountryISOCode]\r\n\t                                            ,COALESCE(Odbiorca.Knt_Ulica,Kontrahent.Knt_Ulica) [ShippingCustomerStreet]\r\n\t                                            ,COALESCE(Odbiorca.Knt_Miasto,Kontrahent.Knt_Miasto) [ShippingCustomerCity]\r\n                                                ,COALESCE(Odbiorca.[Knt_KodP],Kontrahent.[Knt_KodP]) [ShippingCustomerPostCode]\r\n                                                ,COALESCE(Odbiorca.[Knt_NipE],Kontrahent.[Knt_NipE]) [ShippingCustomerTaxId]\r\n\t                                            ,T.Twr_GIDNumer [ProductGid]\r\n\t                                            ,T.Twr_Kod [ProductCode]\r\n\t                                            ,CAST(ROUND(RLE_Ilosc,0) AS int) [Quantity]\r\n                                                ,T.Twr_EAN [ProductBarcode]\r\n                                                ,RLE_RLNId [ProductLineDocumentId]\r\n                                                ,RLE_Pozycja [ProductLineNo]\r\n\t                                            ,(\r\n\t\t                                            SELECT TOP(1) ope.Ope_Nazwisko\r\n\t\t\t\t\t\t\t\t\t\t\t\t\tfrom cdn.OpeKarty ope\r\n\t\t\t\t\t\t\t\t\t\t\t\t\twhere ope.Ope_GIDNumer = Kontrahent.Knt_OpeNumer\r\n\t                                                ) [ResponsiblePerson]\r\n                                                ,(select cdn.TSToDate(n.[RLN_DataWyst],0)) [CreateDate]\r\n                                                ,case\r\n                                                    when (T.Twr_Typ = 2 and A.[Atr_Id] is null) then 2\r\n                                                    else 1\r\n                                                    end [StockItemType]\r\n\t                                            FROM cdn.[ReklNag] N\r\n                                                join ComplaintIds_CTE CIds on N.RLN_Id = CIds.RLN_Id\r\n\t                                            INNER JOIN cdn.[ReklElem] ON [RLE_RLNId] = n.RLN_Id\r\n\t\t                                        inner join [CDN].[TwrKarty] T on [RLE_TwrNumer] = T.Twr_GIDNumer\r\n\t\t                                        left join cdn.Magazyny M on n.RLN_MagNumer = M.MAG_GIDNumer\r\n\t                                            LEFT JOIN [CDN].[KntKarty] Kontrahent ON Kontrahent.Knt_GIDNumer = N.RLN_KntNumer\r\n\t                                            LEFT JOIN [CDN].[KntKarty] Odbiorca ON Odbiorca.Knt_GIDNumer = N.RLN_KnDNumer\r\n                                                left join [CDN].[Atrybuty] A on A.[Atr_ObiNumer] = T.Twr_GIDNumer and A.[Atr_AtkId] = @productSetAsProductAttributeId and LTRIM(RTRIM(A.[Atr_Wartosc])) = @productSetAsProductAttributeValue\r\n\t                                            WHERE T.Twr_Archiwalny = 0 and\r\n                                                    T.Twr_Typ in @productTypes";
        // No clauses are added, so RawSql returns this text unchanged.
        return new SqlBuilder().AddTemplate(rawSql);
    }
}
