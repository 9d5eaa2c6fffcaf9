/*
 * Picks outgoing warehouse documents flagged for sending and returns one flat row per document
 * line, and also offers single-document lookups and a remark update. GetWithStockItems first
 * resolves, through the injected services, the action column for each enabled document type and
 * the dictionary id that means "send". If any of these is missing it throws before running a
 * query. It then joins two SqlBuilder templates into one statement: a CTE part that chooses
 * document and line ids, and a select part that shapes the rows. Each method opens its own
 * connection from the passed string, and no state is kept between calls.
 */
using Dapper;
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;
using EasyStorage.Common.Infrastructure.Database;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.ES.Services;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Enums;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Parameter.OwnField;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Parameter.OwnField.Product;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Sale.Sale.Models;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Stock.Product.Services.Db;
using Microsoft.Data.SqlClient;
using System.Text;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Sale.Sale.Services.Db;

public class SaleDbService
{
    private readonly ISubiektOwnFieldDbService _subiektOwnFieldDbService;
    private readonly ISubiektESActionDictionaryService _subiektESActionDictionaryService;
    private readonly ProductDbService _productDbService;
    private readonly ISubiektProductOwnFieldDbService _subiektProductOwnFieldDbService;

    public SaleDbService(
        ISubiektOwnFieldDbService subiektOwnFieldDbService,
        ISubiektESActionDictionaryService subiektESActionDictionaryService,
        ProductDbService productDbService,
        ISubiektProductOwnFieldDbService subiektProductOwnFieldDbService)
    {
        _subiektOwnFieldDbService = subiektOwnFieldDbService;
        _subiektESActionDictionaryService = subiektESActionDictionaryService;
        _productDbService = productDbService;
        _subiektProductOwnFieldDbService = subiektProductOwnFieldDbService;
    }

    /// <summary>
    /// The limit applies to documents, not rows: maxResults caps the document ids in the CTE, and
    /// each document then yields one row per line that qualifies. Each bool enables one document
    /// type. wmsActionText names the own field that holds the action, and sendToWmsText names the
    /// dictionary entry whose id marks a document for sending. The product-set field name and value
    /// are optional and only change how StockType is reported.
    /// </summary>
    public async Task<List<SaleWithStockItemDbModel>> GetWithStockItems(
        string connectionString,
        bool mmDocuments,
        bool wzDocuments,
        bool zkDocuments,
        bool rwDocuments,
        string wmsActionText,
        string sendToWmsText,
        string wmsProductSetAsProductOwnFieldName,
        string wmsProductSetAsProductOwnFieldValue,
        int maxResults)
    {
        // With no type enabled, the WHERE template would get no clause and select every document.
        // An empty list is therefore returned without touching the database.
        if (!mmDocuments && !wzDocuments && !zkDocuments && !rwDocuments)
        {
            return Enumerable.Empty<SaleWithStockItemDbModel>()
                .ToList();
        }

        // Each enabled type needs its own column name, because MM, WZ, ZK and RW can store the
        // action in different own-field columns. An empty name means the field is not defined for
        // that type, and the whole call fails instead of quietly skipping that type.
        var mmOwnFieldName = string.Empty;
        if (mmDocuments)
        {
            mmOwnFieldName = _subiektOwnFieldDbService.GetOwnFiledTypeName(connectionString,
                SubiektOwnFiledObjectType.Mm, wmsActionText);

            if (string.IsNullOrEmpty(mmOwnFieldName))
            {
                throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
            }
        }

        var wzOwnFieldName = string.Empty;
        if (wzDocuments)
        {
            wzOwnFieldName = _subiektOwnFieldDbService.GetOwnFiledTypeName(connectionString,
                SubiektOwnFiledObjectType.Wz, wmsActionText);

            if (string.IsNullOrEmpty(wzOwnFieldName))
            {
                throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
            }
        }

        var zkOwnFieldName = string.Empty;
        if (zkDocuments)
        {
            zkOwnFieldName = _subiektOwnFieldDbService.GetOwnFiledTypeName(connectionString,
                SubiektOwnFiledObjectType.Zk, wmsActionText);

            if (string.IsNullOrEmpty(zkOwnFieldName))
            {
                throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
            }
        }

        var rwOwnFieldName = string.Empty;
        if (rwDocuments)
        {
            rwOwnFieldName = _subiektOwnFieldDbService.GetOwnFiledTypeName(connectionString,
                SubiektOwnFiledObjectType.Rw, wmsActionText);

            if (string.IsNullOrEmpty(rwOwnFieldName))
            {
                throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
            }
        }

        // A result of 0 is treated as "not found", so the send value must have a non-zero
        // dictionary id.
        var toEsStatus = _subiektESActionDictionaryService.GetWmsActionValue(connectionString, sendToWmsText);

        if (toEsStatus == 0)
        {
            throw new ExternalIntegrationWmsActionFieldSendtoWmsValueDoesNotExistException();
        }

        // Stays empty when no product-set field is configured, and also when a configured name
        // resolves to empty. In both cases GetSalesSqlTemplate reports tw_Rodzaj unchanged.
        var productSetTypeAsProductOwnFieldOwnFieldName = string.Empty;
        if (!string.IsNullOrEmpty(wmsProductSetAsProductOwnFieldName))
        {
            productSetTypeAsProductOwnFieldOwnFieldName =
                _subiektProductOwnFieldDbService.GetProductOwnFieldTypeName(connectionString,
                    wmsProductSetAsProductOwnFieldName);
        }

        var saleIdsSqlTemplate = GetSalesIdsSqlTemplate(mmDocuments,
            mmOwnFieldName,
            wzDocuments,
            wzOwnFieldName,
            zkDocuments,
            zkOwnFieldName,
            rwDocuments,
            rwOwnFieldName);

        var salesSqlTemplate = GetSalesSqlTemplate(productSetTypeAsProductOwnFieldOwnFieldName);

        // The ids template ends with the two CTE definitions, and the sales template starts with
        // the select that uses them. They must be joined in this order into one statement, because
        // neither part is valid SQL on its own.
        var sql = $"{saleIdsSqlTemplate.RawSql}" +
                  $"{salesSqlTemplate.RawSql}";

        using var connection = new SqlConnection(connectionString);
        await connection.OpenAsync();

        // One anonymous object feeds both templates. Dapper binds each enum as its underlying
        // number and expands productTypes into a list for the IN clause. A value the chosen SQL
        // does not reference, such as the product-set value when no product-set column is used, is
        // not used.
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
    /// Maps the stored dok_Typ of one document to the own-field object type used to look up its
    /// fields. A missing row throws DocumentDoesntExistException, and any type other than MM, WZ,
    /// ZK or RW throws too, so callers only ever get the four supported types. The connection is
    /// passed unopened, and Dapper opens and closes it around the query.
    /// </summary>
    public SubiektOwnFiledObjectType GetDocumentType(
        string connectionString,
        int documentId)
    {
        using var connection = new SqlConnection(connectionString);
        var dokTyp = connection.QueryFirstOrDefault<int?>(@"
                                select dok_Typ
                                from dbo.dok__Dokument (nolock)
                                where dok_Id = @documentId
                ", new
        {
            documentId
        });

        if (dokTyp == null)
        {
            throw new DocumentDoesntExistException();
        }

        return dokTyp switch
        {
            (int)SubiektDocumentType.Mm => SubiektOwnFiledObjectType.Mm,
            (int)SubiektDocumentType.Wz => SubiektOwnFiledObjectType.Wz,
            (int)SubiektDocumentType.Zk => SubiektOwnFiledObjectType.Zk,
            (int)SubiektDocumentType.Rw => SubiektOwnFiledObjectType.Rw,
            _ => throw new Exception($"Not known sale document type with type id: {dokTyp}")
        };
    }

    /// <summary>
    /// Reads dok_DoDokId of the given document. Because the result type is a plain int, an id with
    /// no matching row gives 0 instead of an error.
    /// </summary>
    public async Task<int> GetTargetDocumentId(
        string connectionString,
        int documentId)
    {
        using var connection = new SqlConnection(connectionString);
        return await connection.QueryFirstOrDefaultAsync<int>(@"
                                select [dok_DoDokId]
                                from dbo.dok__Dokument (nolock)
                                where dok_Id = @documentId
                ", new
        {
            documentId
        });
    }

    private SqlBuilder.Template GetSalesIdsSqlTemplate(
        bool mmDocuments,
        string mmDocumentOwnFieldName,
        bool wzDocuments,
        string wzDocumentOwnFieldName,
        bool zkDocuments,
        string zkDocumentOwnFieldName,
        bool rwDocuments,
        string rwDocumentOwnFieldName)
    {
        // SalePositionIds_CTE collects the line ids of each chosen document. ZK lines are linked
        // through ob_DokHanId, while MM, WZ and RW lines are linked through ob_DokMagId, and UNION
        // removes duplicates. Example: a ZK with id 10 and a WZ with id 11 give the lines where
        // ob_DokHanId = 10 plus the lines where ob_DokMagId = 11.
        var query = @"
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

        var selectBuilder = new SqlBuilder();
        // Column names cannot be bound as parameters, so each own-field column is inserted as
        // text, wrapped by SqlHelper.QuoteName, and only the status value stays a parameter. Each
        // clause ties a column to its own document type, because the types may use different
        // columns in pw_Dane.
        if (mmDocuments)
        {
            selectBuilder.OrWhere($@"(
                                            document.dok_Typ = @mmDoc
                                            AND
                                            ownFiled.{SqlHelper.QuoteName(mmDocumentOwnFieldName)} = @toEsStatus
                                        )");
        }

        if (wzDocuments)
        {
            selectBuilder.OrWhere($@"(
                                            document.dok_Typ = @wzDoc
                                            AND
                                            ownFiled.{SqlHelper.QuoteName(wzDocumentOwnFieldName)} = @toEsStatus
                                        )");
        }

        if (zkDocuments)
        {
            selectBuilder.OrWhere($@"(
                                            document.dok_Typ = @zkDoc
                                            AND
                                            ownFiled.{SqlHelper.QuoteName(zkDocumentOwnFieldName)} = @toEsStatus
                                        )");
        }

        if (rwDocuments)
        {
            selectBuilder.OrWhere($@"(
                                            document.dok_Typ = @rwDoc
                                            AND
                                            ownFiled.{SqlHelper.QuoteName(rwDocumentOwnFieldName)} = @toEsStatus
                                        )");
        }

        return selectBuilder.AddTemplate(query);
    }

    private SqlBuilder.Template GetSalesSqlTemplate(string productSetAsProductOwnFieldColumnName)
    {
        var queryBuilder = new StringBuilder();
        // Shipping fields come from the delivery-address history row when the document points to
        // one, and otherwise from the receiver's main address. Customer fields always come from
        // the payer's main address. Each CASE tests adrh_Id rather than the single column, so a
        // history row with a null field yields null, not the receiver's value.
        queryBuilder.AppendLine(@"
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
        // When a product-set column is configured, a line whose product is a set and whose
        // own-field value equals @wmsProductSetAsProductOwnFieldValue is reported as a plain
        // product. All other lines keep tw_Rodzaj. Example: a set flagged with the configured
        // value gets StockType Product, while an unflagged set stays ProductSet.
        if (!string.IsNullOrEmpty((productSetAsProductOwnFieldColumnName)))
        {
            queryBuilder.AppendLine($@"
                                        ,CASE
                                            WHEN product.tw_Rodzaj = @stockTypeProductSet and product.{SqlHelper.QuoteName(productSetAsProductOwnFieldColumnName)} = @wmsProductSetAsProductOwnFieldValue THEN @stockTypeProduct
                                            ELSE product.tw_Rodzaj
                                        END StockType");
        }
        else
        {
            queryBuilder.AppendLine(",product.tw_Rodzaj StockType");
        }

        // The shipping country join repeats the same history-or-receiver choice, so the ISO code
        // matches the chosen address. Party and address joins are left joins, so a document
        // without a receiver or payer still returns its lines with nulls. The product join is
        // inner, so a line without a product row is dropped.
        queryBuilder.AppendLine($@"from dbo.dok__Dokument document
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
        // This filter runs after the CTE limit. A document counted towards maxResults can
        // therefore return fewer lines, or none, when its products are of other types or blocked.
        builder.Where("product.tw_Rodzaj in @productTypes and product.tw_Zablokowany = 0");

        return builder.AddTemplate(queryBuilder.ToString());
    }

    public async Task AppendDocumentComment(
        string connectionString,
        int documentId,
        string comment)
    {
        await using var connection = new SqlConnection(connectionString);
        await connection.OpenAsync();

        var commentTrimmed = comment?.Trim();
        const int commentMaxLength = 499;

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
            maxCommentTextLength = commentMaxLength
        });
    }
}
