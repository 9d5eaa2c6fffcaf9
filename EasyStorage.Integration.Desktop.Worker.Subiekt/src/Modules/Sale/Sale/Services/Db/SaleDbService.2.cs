/*
 * Reads outgoing warehouse documents that are flagged for sending, together with their lines, and
 * also offers single-document lookups and a remark update. GetWithStockItems first resolves,
 * through the injected services, the action column for each enabled type and the value that means
 * send, and it throws before any query if one is missing. It then builds two SqlBuilder templates,
 * one with CTEs that choose document and line ids and one with the select that shapes the rows,
 * and runs their text as one statement. Each public method opens its own connection from the
 * passed string.
 */
using System.Text;
using Dapper;
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;
using EasyStorage.Common.Infrastructure.Database;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Enums;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.ES.Services;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Parameter.OwnField;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Parameter.OwnField.Product;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Sale.Sale.Models;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Stock.Product.Services.Db;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Sale.Sale.Services.Db;

public class SaleDbService
{
    private readonly ISubiektOwnFieldDbService _subiektOwnFieldDbService;
    private readonly ISubiektESActionDictionaryService _subiektESActionDictionaryService;
    private readonly ProductDbService _productDbService;
    private readonly ISubiektProductOwnFieldDbService _subiektProductOwnFieldDbService;

    public SaleDbService(ISubiektOwnFieldDbService subiektOwnFieldDbService, ISubiektESActionDictionaryService subiektESActionDictionaryService,
        ProductDbService productDbService, ISubiektProductOwnFieldDbService subiektProductOwnFieldDbService)
    {
        _subiektOwnFieldDbService = subiektOwnFieldDbService;
        _subiektESActionDictionaryService = subiektESActionDictionaryService;
        _productDbService = productDbService;
        _subiektProductOwnFieldDbService = subiektProductOwnFieldDbService;
    }

    /// <summary>
    /// maxResults limits documents, not rows: it caps the ids in SaleIds_CTE, and each chosen
    /// document then returns one row per qualifying line. The product-set name and value are
    /// optional and only change how StockType is reported.
    /// </summary>
    public async Task<List<SaleWithStockItemDbModel>> GetWithStockItems(string connectionString, bool mmDocuments,
        bool wzDocuments, bool zkDocuments, bool rwDocuments, string wmsActionText, string sendToWmsText,
        string wmsProductSetAsProductOwnFieldName, string wmsProductSetAsProductOwnFieldValue, int maxResults)
    {
        // With no type enabled, no OrWhere clause would be added and the id CTE would have no
        // filter. An empty list is returned instead, without opening a connection.
        if (!mmDocuments && !wzDocuments && !zkDocuments && !rwDocuments)
        {
            return Enumerable.Empty<SaleWithStockItemDbModel>().ToList();
        }

        var mmDocumentOwnFieldName = string.Empty;

        if (mmDocuments)
        {
            // Each enabled type looks up its own pw_Dane column for the action field. An empty
            // name aborts the whole call instead of skipping that type. Disabled types are never
            // looked up, and their names stay empty.
            mmDocumentOwnFieldName = _subiektOwnFieldDbService.GetOwnFiledTypeName(connectionString, SubiektOwnFiledObjectType.Mm, wmsActionText);

            if (string.IsNullOrEmpty(mmDocumentOwnFieldName))
            {
                throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
            }
        }

        var wzDocumentOwnFieldName = string.Empty;

        if (wzDocuments)
        {
            wzDocumentOwnFieldName = _subiektOwnFieldDbService.GetOwnFiledTypeName(connectionString, SubiektOwnFiledObjectType.Wz, wmsActionText);

            if (string.IsNullOrEmpty(wzDocumentOwnFieldName))
            {
                throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
            }
        }

        var zkDocumentOwnFieldName = string.Empty;

        if (zkDocuments)
        {
            zkDocumentOwnFieldName = _subiektOwnFieldDbService.GetOwnFiledTypeName(connectionString, SubiektOwnFiledObjectType.Zk, wmsActionText);

            if (string.IsNullOrEmpty(zkDocumentOwnFieldName))
            {
                throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
            }
        }

        var rwDocumentOwnFieldName = string.Empty;

        if (rwDocuments)
        {
            rwDocumentOwnFieldName = _subiektOwnFieldDbService.GetOwnFiledTypeName(connectionString, SubiektOwnFiledObjectType.Rw, wmsActionText);

            if (string.IsNullOrEmpty(rwDocumentOwnFieldName))
            {
                throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
            }
        }

        var toEsStatus = _subiektESActionDictionaryService.GetWmsActionValue(connectionString, sendToWmsText);

        // A result of 0 counts as not found, and the call fails before any SQL is built.
        if (toEsStatus == default(int))
        {
            throw new ExternalIntegrationWmsActionFieldSendtoWmsValueDoesNotExistException();
        }

        // Stays empty when no name is given, and also when a given name resolves to empty. In both
        // cases GetSalesSqlTemplate reports tw_Rodzaj unchanged.
        var productSetAsProductOwnFieldColumnName = string.Empty;

        if (!string.IsNullOrEmpty(wmsProductSetAsProductOwnFieldName))
        {
            productSetAsProductOwnFieldColumnName = _subiektProductOwnFieldDbService.GetProductOwnFieldTypeName(connectionString, wmsProductSetAsProductOwnFieldName);
        }

        var wzDocumentIdsSqlTemplate = GetSalesIdsSqlTemplate(mmDocuments, mmDocumentOwnFieldName, wzDocuments,
            wzDocumentOwnFieldName, zkDocuments, zkDocumentOwnFieldName, rwDocuments, rwDocumentOwnFieldName);
        var wzDocumentSqlTemplate = GetSalesSqlTemplate(productSetAsProductOwnFieldColumnName);

        // The ids template ends with the two CTE definitions, and the sales template begins with
        // the select that uses them. They must be joined in this order, because neither is a full
        // statement alone. Only RawSql is read, and all values come from the object passed to
        // QueryAsync.
        var sql = wzDocumentIdsSqlTemplate.RawSql + wzDocumentSqlTemplate.RawSql;

        using var connection = new SqlConnection(connectionString);

        await connection.OpenAsync();

        // One anonymous object serves both parts. Dapper sends each enum as its underlying number
        // and expands productTypes into a parameter list for the IN clause.
        // wmsProductSetAsProductOwnFieldValue is referenced only when the StockType CASE was
        // added.
        var results = await connection.QueryAsync<SaleWithStockItemDbModel>(sql,
            new
            {
                mmDoc = SubiektDocumentType.Mm,
                zkDoc = SubiektDocumentType.Zk,
                wzDoc = SubiektDocumentType.Wz,
                rwDoc = SubiektDocumentType.Rw,
                addressMain = SubiektAddressType.Main,
                productTypes = _productDbService.GetProductTypesToImport(),
                maxResults,
                toEsStatus,
                stockTypeProduct = SubiektStockItemType.Product,
                stockTypeProductSet = SubiektStockItemType.ProductSet,
                wmsProductSetAsProductOwnFieldValue
            });

        await connection.CloseAsync();

        return results.ToList();
    }

    /// <summary>
    /// Maps the stored dok_Typ of one document to its own-field object type. A missing document
    /// throws DocumentDoesntExistException, and any type outside the four handled ids throws a
    /// plain Exception. The connection is left closed, and Dapper opens and closes it around the
    /// query.
    /// </summary>
    public SubiektOwnFiledObjectType GetDocumentType(string connectionString, int documentId)
    {
        using var connection = new SqlConnection(connectionString);

        var sql = @"
                                select dok_Typ
                                from dbo.dok__Dokument (nolock)
                                where dok_Id = @documentId
                ";

        // Reading the value as int? lets a missing row come back as null, and the next check turns
        // that into an exception.
        var documentTypeId = connection.QueryFirstOrDefault<int?>(sql, new
        {
            documentId
        });

        if (!documentTypeId.HasValue)
        {
            throw new DocumentDoesntExistException();
        }

        // 9 - Mm 
        // 11 - Wz
        // 13 - Rw
        // 16 - Zk

        switch (documentTypeId)
        {
            case 9:
                return SubiektOwnFiledObjectType.Mm;
            case 11:
                return SubiektOwnFiledObjectType.Wz;
            case 16:
                return SubiektOwnFiledObjectType.Zk;
            case 13:
                return SubiektOwnFiledObjectType.Rw;
            default:
                throw new Exception($"Not known sale document type with type id: {documentTypeId}");
        }
    }

    /// <summary>
    /// Reads dok_DoDokId for one document. Because the result type is a plain int, an unknown
    /// documentId yields 0 instead of an error.
    /// </summary>
    public async Task<int> GetTargetDocumentId(string connectionString, int documentId)
    {
        using var connection = new SqlConnection(connectionString);

        const string sql = @"
                                select [dok_DoDokId]
                                from dbo.dok__Dokument (nolock)
                                where dok_Id = @documentId
                ";

        return await connection.QueryFirstOrDefaultAsync<int>(sql, new
        {
            documentId
        });
    }

    private SqlBuilder.Template GetSalesIdsSqlTemplate(bool mmDocuments, string? mmDocumentOwnFieldName, bool wzDocuments, string? wzDocumentOwnFieldName,
        bool zkDocuments, string? zkDocumentOwnFieldName, bool rwDocuments, string? rwDocumentOwnFieldName)
    {
        // group by keeps each document once even if the pw_Dane join returns several rows for it,
        // and offset 0 with fetch next then takes the first @maxResults ids in ascending order. ZK
        // lines are found through ob_DokHanId and the other types through ob_DokMagId, and union
        // drops duplicates. Example: ZK 10 and WZ 11 give the lines with ob_DokHanId 10 plus the
        // lines with ob_DokMagId 11.
        var saleIdsSql = @"
                                WITH SaleIds_CTE (Id, DocType)
                                AS
                                (
                                        select document.dok_Id 'Id', document.dok_Typ 'DocType'
                                            from dbo.dok__Dokument document
	                                        join [dbo].[pw_Dane] ownFiled on document.dok_Id = ownFiled.pwd_IdObiektu
                                            /**where**/
                                            group by document.dok_Id, document.dok_Typ
                                            order by document.dok_Id
                                            offset 0 rows
                                            fetch next @maxResults rows only
                                ),
                                 SalePositionIds_CTE (Id, DocId)
                                 AS
                                 (
	                                select position.ob_Id 'Id', Sids.Id
	                                from dbo.dok_Pozycja position
                                    join SaleIds_CTE Sids on position.ob_DokHanId = Sids.Id and Sids.DocType = @zkDoc
	                                union
	                                select position.ob_Id 'Id', Sids.Id
	                                from dbo.dok_Pozycja position
                                    join SaleIds_CTE Sids on position.ob_DokMagId = Sids.Id and Sids.DocType != @zkDoc
                                 )";

        var builder = new SqlBuilder();

        if (mmDocuments)
        {
            builder.OrWhere(
                $@"(
                                            document.dok_Typ = @mmDoc
                                            AND
                                            ownFiled.{mmDocumentOwnFieldName.QuoteName()} = @toEsStatus
                                        )"
            );
        }

        if (wzDocuments)
        {
            builder.OrWhere(
                $@"(
                                            document.dok_Typ = @wzDoc
                                            AND
                                            ownFiled.{wzDocumentOwnFieldName.QuoteName()} = @toEsStatus
                                        )"
            );
        }

        if (zkDocuments)
        {
            builder.OrWhere(
                $@"(
                                            document.dok_Typ = @zkDoc
                                            AND
                                            ownFiled.{zkDocumentOwnFieldName.QuoteName()} = @toEsStatus
                                        )"
            );
        }

        if (rwDocuments)
        {
            builder.OrWhere(
                $@"(
                                            document.dok_Typ = @rwDoc
                                            AND
                                            ownFiled.{rwDocumentOwnFieldName.QuoteName()} = @toEsStatus
                                        )"
            );
        }

        return builder.AddTemplate(saleIdsSql);
    }

    /// <summary>
    /// Builds the second half: the select over both CTEs, giving one row per document line with
    /// header, party, address and product fields.
    /// </summary>
    private SqlBuilder.Template GetSalesSqlTemplate(string productSetAsProductOwnFieldColumnName)
    {
        var templateBuilder = new StringBuilder();

        // For MM documents dok_OdbiorcaId is read as a warehouse id, so the customer and receiver
        // code and name come from mmWarehouse. For other documents the customer is the payer.
        // Shipping fields come from the linked delivery-address history row when there is one, and
        // otherwise from the receiver's main address. Each CASE tests adrh_Id, so a history row
        // with a null field yields null, not the receiver's value.
        templateBuilder.AppendLine(@"
                                        select document.dok_Id
                                                ,document.dok_Typ
                                                ,document.dok_NrPelny
                                                ,document.dok_DataMag
                                                ,document.dok_Uwagi
                                                ,document.dok_Wystawil
                                                ,document.dok_DoDokNrPelny
                                                ,warehouse.mag_Symbol
                                                ,warehouse.mag_Nazwa
		                                        ,position.ob_TowId
		                                        ,product.tw_Symbol
		                                        ,product.tw_PodstKodKresk
		                                        ,position.ob_IloscMag
                                                ,case
                                                    when document.dok_Typ = @mmDoc then mmWarehouse.mag_Symbol
                                                    else customer.kh_Symbol
                                                    end CustomerCode
                                                ,case
                                                    when document.dok_Typ = @mmDoc then mmWarehouse.mag_Symbol
                                                    else receiver.kh_Symbol
                                                    end ReceiverCode
                                                ,case
                                                    when document.dok_Typ = @mmDoc then mmWarehouse.mag_Nazwa
                                                    else customerAddress.adr_NazwaPelna
                                                    end CustomerName
                                                ,case
                                                    when document.dok_Typ = @mmDoc then mmWarehouse.mag_Nazwa
                                                    when shippingAddress.adrh_Id IS NOT NULL then shippingAddress.adrh_Nazwa
                                                    else receiverAddress.adr_NazwaPelna
                                                    end ShippingName
                                                ,country.pa_KodPanstwaISO CustomerCountryIsoCode
                                                ,customerAddress.adr_Adres CustomerStreet
                                                ,customerAddress.adr_Miejscowosc CustomerCity
                                                ,customerAddress.adr_Kod CustomerPostCode
                                                ,customerAddress.adr_NIP CustomerTaxId
                                                ,customerAddress.adr_Telefon CustomerPhoneNumber
                                                ,shippingCountry.pa_KodPanstwaISO ShippingCountryIsoCode
                                                ,CASE
                                                    WHEN shippingAddress.adrh_Id IS NOT NULL THEN shippingAddress.adrh_NIP
                                                    ELSE receiverAddress.adr_NIP
                                                 END AS ShippingTaxId
                                                ,CASE
                                                    WHEN shippingAddress.adrh_Id IS NOT NULL THEN shippingAddress.adrh_Adres
                                                    ELSE receiverAddress.adr_Adres
                                                 END AS ShippingStreet
                                                ,CASE
                                                    WHEN shippingAddress.adrh_Id IS NOT NULL THEN shippingAddress.adrh_Miejscowosc
                                                    ELSE receiverAddress.adr_Miejscowosc
                                                 END AS ShippingCity
                                                ,CASE
                                                    WHEN shippingAddress.adrh_Id IS NOT NULL THEN shippingAddress.adrh_Kod
                                                    ELSE receiverAddress.adr_Kod
                                                 END AS ShippingPostCode
                                                ,CASE
                                                    WHEN shippingAddress.adrh_Id IS NOT NULL THEN shippingAddress.adrh_Telefon
                                                    ELSE receiverAddress.adr_Telefon
                                                 END AS ShippingPhoneNumber
                                                ");

        // When a column is configured, a set whose column equals
        // @wmsProductSetAsProductOwnFieldValue is reported with the Product value, and an
        // unflagged set stays ProductSet.
        if (!string.IsNullOrEmpty(productSetAsProductOwnFieldColumnName))
        {
            templateBuilder.AppendLine(
                $@"
                                        ,CASE
                                            WHEN product.tw_Rodzaj = @stockTypeProductSet and product.{productSetAsProductOwnFieldColumnName.QuoteName()} = @wmsProductSetAsProductOwnFieldValue THEN @stockTypeProduct
                                            ELSE product.tw_Rodzaj
                                        END StockType");
        }
        else
        {
            templateBuilder.AppendLine(",product.tw_Rodzaj StockType");
        }

        // The address joins exclude MM, so MM rows get null address and customer country fields.
        // Party and address joins are left joins, so documents without a payer or receiver keep
        // their lines. The product join is inner and drops lines without a product row. The
        // shipping country join repeats the history-or-receiver choice, so the ISO code matches
        // the chosen address.
        templateBuilder.AppendLine(@"from dbo.dok__Dokument document
                                            join SaleIds_CTE Sids on document.dok_Id = Sids.Id
	                                        join SalePositionIds_CTE SPids on document.dok_Id = SPids.DocId
                                            join dbo.dok_Pozycja position on SPids.Id = position.ob_Id
	                                        join dbo.tw__Towar product on position.ob_TowId = product.tw_Id
	                                        left join dbo.kh__Kontrahent receiver on document.dok_OdbiorcaId = receiver.kh_Id
	                                        left join dbo.kh__Kontrahent customer on document.dok_PlatnikId = customer.kh_Id
	                                        left join dbo.sl_Magazyn mmWarehouse on document.dok_OdbiorcaId = mmWarehouse.mag_Id
                                            left join [dbo].[adr__Ewid] receiverAddress on document.dok_OdbiorcaId = receiverAddress.adr_IdObiektu and receiverAddress.adr_TypAdresu = @addressMain and document.dok_Typ != @mmDoc
                                            left join [dbo].[adr__Ewid] customerAddress on document.dok_PlatnikId = customerAddress.adr_IdObiektu and customerAddress.adr_TypAdresu = @addressMain and document.dok_Typ != @mmDoc
                                            left join [dbo].[adr_Historia] shippingAddress on document.dok_AdresDostawyAdreshId = shippingAddress.adrh_Id
                                            left join [dbo].[sl_Panstwo] country on customerAddress.adr_IdPanstwo = country.pa_Id
                                            left join [dbo].[sl_Panstwo] shippingCountry on (
                                                CASE WHEN shippingAddress.adrh_Id IS NOT NULL
                                                THEN shippingAddress.adrh_IdPanstwo
                                                ELSE receiverAddress.adr_IdPanstwo
                                                END) = shippingCountry.pa_Id
	                                        left join dbo.sl_Magazyn warehouse on document.dok_MagId = warehouse.mag_Id
                                            /**where**/
                                            order by document.dok_DataMag");

        var builder = new SqlBuilder();

        // This filter applies after the CTE limit. A document counted toward maxResults can
        // therefore return fewer lines, or none, when its products are of other types or blocked.
        builder.Where("product.tw_Rodzaj in @productTypes and product.tw_Zablokowany = 0");

        return builder.AddTemplate(templateBuilder.ToString());
    }

    public async Task AppendDocumentComment(string connectionString, int documentId, string? comment)
    {
        await using var connection = new SqlConnection(connectionString);

        await connection.OpenAsync();

        var commentTrimmed = comment?.Trim();

        await connection.ExecuteAsync(@"
update dbo.dok__Dokument
set dok_Uwagi =
    case
        when nullif(trim(dok_Uwagi), '') is null then substring(@commentTrimmed, 0 , @maxCommentTextLength)
        else rtrim(substring(dok_Uwagi + ' ' + isnull(@commentTrimmed, ''), 0, @maxCommentTextLength))
    end
where dok_Id = @documentId
", new
        {
            documentId,
            commentTrimmed,
            maxCommentTextLength = 499
        });
    }
}
