/*
 * Reads ERP documents that are waiting to go to the warehouse and returns one row per document
 * line. GetWithProducts first resolves two things and fails before querying if either is missing:
 * for each enabled document kind, the custom-field column holding the WMS action, and the
 * dictionary id meaning "send to WMS". It then runs two SqlBuilder templates as one batch.
 * GetSalesIdsTemplate builds a CTE that picks up to maxResults flagged document ids, and
 * GetSalesTemplate joins those ids to lines, products, parties, addresses and warehouses.
 * GetDocumentOwnFieldType separately maps one document's stored type id to its custom-field object
 * kind.
 */
using Dapper;
using EasyStorage.Common.Infrastructure.Database;
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.ES.Services;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Parameter.OwnField.Db;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Sale.Sale.Models;
using Microsoft.Data.SqlClient;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Stock.Product.Services.Db;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Sale.Sale.Services.Db;

public class SaleDbService
{
    private readonly INavireoOwnFieldDbService _navireoOwnFieldDbService;
    private readonly INavireoESActionDictionaryService _navireoESActionDictionaryService;
    private readonly IProductDbService _productDbService;

    public SaleDbService(INavireoOwnFieldDbService navireoOwnFieldDbService,
        INavireoESActionDictionaryService navireoESActionDictionaryService,
        IProductDbService productDbService)
    {
        _navireoOwnFieldDbService = navireoOwnFieldDbService;
        _navireoESActionDictionaryService = navireoESActionDictionaryService;
        _productDbService = productDbService;
    }

    /// <summary>
    /// maxResults caps documents, not rows. With maxResults 10 and three qualifying lines per
    /// document, up to 30 rows come back.
    /// </summary>
    public async Task<List<SaleWithProductDbModel>> GetWithProducts(
        string connectionString,
        bool mmDocuments,
        bool wzDocuments,
        bool zkDocuments,
        bool rwDocuments,
        string wmsActionText,
        string sendToWmsText,
        int maxResults
    )
    {
        // Returning early when no kind is enabled guarantees that GetSalesIdsTemplate always adds
        // at least one OR clause.
        if (!mmDocuments && !wzDocuments && !zkDocuments && !rwDocuments)
        {
            return Enumerable.Empty<SaleWithProductDbModel>().ToList();
        }

        // A disabled kind keeps an empty name. GetSalesIdsTemplate never reads it, because the
        // same flag guards that kind's clause there.
        string mmDocumentOwnFieldName = string.Empty;
        if (mmDocuments)
        {
            mmDocumentOwnFieldName = _navireoOwnFieldDbService.GetOwnFiledTypeName(connectionString, NavireoOwnFiledObjectType.MM, wmsActionText);

            // Each enabled kind needs its own WMS action field. One missing field throws, even
            // when the other kinds are configured.
            if (string.IsNullOrEmpty(mmDocumentOwnFieldName))
            {
                throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
            }
        }

        string wzDocumentOwnFieldName = string.Empty;
        if (wzDocuments)
        {
            wzDocumentOwnFieldName = _navireoOwnFieldDbService.GetOwnFiledTypeName(connectionString, NavireoOwnFiledObjectType.WZ, wmsActionText);

            if (string.IsNullOrEmpty(wzDocumentOwnFieldName))
            {
                throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
            }
        }

        string zkDocumentOwnFieldName = string.Empty;
        if (zkDocuments)
        {
            zkDocumentOwnFieldName = _navireoOwnFieldDbService.GetOwnFiledTypeName(connectionString, NavireoOwnFiledObjectType.ZK, wmsActionText);

            if (string.IsNullOrEmpty(zkDocumentOwnFieldName))
            {
                throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
            }
        }

        string rwDocumentOwnFieldName = string.Empty;
        if (rwDocuments)
        {
            rwDocumentOwnFieldName = _navireoOwnFieldDbService.GetOwnFiledTypeName(connectionString, NavireoOwnFiledObjectType.RW, wmsActionText);

            if (string.IsNullOrEmpty(rwDocumentOwnFieldName))
            {
                throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
            }
        }

        // The custom-field names are all resolved before this connection opens, so a missing field
        // fails without opening it.
        using var connection = new SqlConnection(connectionString);

        await connection.OpenAsync();

        // A result of 0 means the "send to WMS" text has no dictionary entry. Every enabled kind
        // is filtered by this single id.
        var toEsStatusId = _navireoESActionDictionaryService.GetWmsActionValue(connectionString, sendToWmsText);
        if (toEsStatusId == 0)
        {
            throw new ExternalIntegrationWmsActionFieldSendtoWmsValueDoesNotExistException();
        }

        var salesIdsTemplate = GetSalesIdsTemplate(
            mmDocuments,
            wzDocuments,
            zkDocuments,
            rwDocuments,
            mmDocumentOwnFieldName,
            wzDocumentOwnFieldName,
            zkDocumentOwnFieldName,
            rwDocumentOwnFieldName
        );
        var salesTemplate = GetSalesTemplate();

        // The CTE text must come first, because the WITH clause defines SaleIds_CTE and the second
        // template's select reads it, so both go out as one statement. Only the SQL text is taken
        // from each template, so every parameter used in either text must appear in the object
        // below.
        var query = salesIdsTemplate.RawSql + salesTemplate.RawSql;

        // Dapper fills SaleWithProductDbModel by column name or alias. It sends the enum values as
        // their numbers and expands the productTypes list into an IN list.
        var results = await connection.QueryAsync<SaleWithProductDbModel>(query, new
        {
            mmDoc = NavireoDocumentType.MM,
            zkDoc = NavireoDocumentType.ZK,
            rwDoc = NavireoDocumentType.RW,
            wzDoc = NavireoDocumentType.WZ,
            maxResults,
            toEsStatus = toEsStatusId,
            addressMain = NavireoAddressType.Main,
            productTypes = _productDbService.GetProductTypesToImport()
        });

        // QueryAsync buffers rows by default, so closing here before ToList still leaves every row
        // available.
        await connection.CloseAsync();

        return results.ToList();
    }

    private static SqlBuilder.Template GetSalesTemplate()
    {
        const string query = """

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
                                                    else address.adr_NazwaPelna
                                                    end CustomerName
                                                ,case
                                                    when document.dok_Typ = @mmDoc then mmWarehouse.mag_Nazwa
                                                    else shipping.adr_NazwaPelna
                                                    end ShippingName
                                                ,country.pa_KodPanstwaISO CustomerCountryIsoCode
                                                ,address.adr_Adres CustomerStreet
                                                ,address.adr_Miejscowosc CustomerCity
                                                ,address.adr_Kod CustomerPostCode
                                                ,address.adr_NIP CustomerTaxId
                                                ,shippingCountry.pa_KodPanstwaISO ShippingCountryIsoCode
                                                ,shipping.adr_NIP ShippingTaxId
                                                ,shipping.adr_Adres ShippingStreet
                                                ,shipping.adr_Miejscowosc ShippingCity
                                                ,shipping.adr_Kod ShippingPostCode
                                            from dbo.dok__Dokument document
                                            join SaleIds_CTE SIds on document.dok_Id = SIds.dok_Id
	                                        join dbo.dok_Pozycja position on (document.dok_Typ != @zkDoc and document.dok_Id = position.ob_DokMagId) or (document.dok_Typ = @zkDoc and document.dok_Id = position.ob_DokHanId)
	                                        join dbo.tw__Towar product on position.ob_TowId = product.tw_Id
	                                        left join dbo.kh__Kontrahent receiver on document.dok_OdbiorcaId = receiver.kh_Id
	                                        left join dbo.kh__Kontrahent customer on document.dok_PlatnikId = customer.kh_Id
	                                        left join dbo.sl_Magazyn mmWarehouse on document.dok_OdbiorcaId = mmWarehouse.mag_Id
                                            left join [dbo].[adr__Ewid] shipping on document.dok_OdbiorcaId = shipping.adr_IdObiektu and shipping.adr_TypAdresu = @addressMain and document.dok_Typ != @mmDoc
                                            left join [dbo].[adr__Ewid] address on document.dok_PlatnikId = address.adr_IdObiektu and address.adr_TypAdresu = @addressMain and document.dok_Typ != @mmDoc
                                            left join [dbo].[sl_Panstwo] country on address.adr_IdPanstwo = country.pa_Id
                                            left join [dbo].[sl_Panstwo] shippingCountry on shipping.adr_IdPanstwo = shippingCountry.pa_Id
	                                        left join dbo.sl_Magazyn warehouse on document.dok_MagId = warehouse.mag_Id
                                            /**where**/
                                            order by document.dok_DataMag
""";

        var builder = new SqlBuilder();

        var template = builder.AddTemplate(
            query, new
            {
                addressMain = NavireoAddressType.Main
            }
        );

        builder.Where("product.tw_Rodzaj in @productTypes and product.tw_Zablokowany = 0");

        return template;
    }

    private static SqlBuilder.Template GetSalesIdsTemplate(
        bool mmDocuments,
        bool wzDocuments,
        bool zkDocuments,
        bool rwDocuments,
        string mmDocumentOwnFieldName,
        string wzDocumentOwnFieldName,
        string zkDocumentOwnFieldName,
        string rwDocumentOwnFieldName
    )
    {
        const string query = """

                                                WITH SaleIds_CTE (dok_Id)
                                                AS
                                                (
                                                    SELECT document.dok_Id
                                                    FROM [dbo].[dok__Dokument] document
                                                    join [dbo].[pw_Dane] ownFiled on document.dok_Id = ownFiled.pwd_IdObiektu
                                                    /**where**/
                                                    order by document.dok_DataMag
                                                    offset 0 rows
                                                    fetch next @maxResults rows only
                                                )
                                                
                               """;

        var builder = new SqlBuilder();

        if (mmDocuments)
        {
            // The looked-up column name is spliced into the text because a SQL parameter cannot
            // name a column. It passes through SqlHelper.QuoteName first.
            builder.OrWhere($@"(
                                            document.dok_Typ = @mmDoc
                                            AND
                                            ownFiled.{SqlHelper.QuoteName(mmDocumentOwnFieldName)} = @toEsStatus
                                        )");
        }

        if (wzDocuments)
        {
            builder.OrWhere($@"(
                                            document.dok_Typ = @wzDoc
                                            AND
                                            ownFiled.{SqlHelper.QuoteName(wzDocumentOwnFieldName)} = @toEsStatus
                                        )");
        }

        if (zkDocuments)
        {
            builder.OrWhere($@"(
                                            document.dok_Typ = @zkDoc
                                            AND
                                            ownFiled.{SqlHelper.QuoteName(zkDocumentOwnFieldName)} = @toEsStatus
                                        )");
        }

        if (rwDocuments)
        {
            builder.OrWhere($@"(
                                            document.dok_Typ = @rwDoc
                                            AND
                                            ownFiled.{SqlHelper.QuoteName(rwDocumentOwnFieldName)} = @toEsStatus
                                        )");
        }

        return builder.AddTemplate(query);
    }

    /// <summary>
    /// Reads one document's stored type id and maps it to a custom-field object kind.
    /// QueryFirstOrDefault&lt;int&gt; gives 0 when no document has that id. That 0 reaches the
    /// default arm and throws just like an unmapped type. Dapper opens and closes the connection
    /// itself, since it is passed in closed. The nolock hint reads without waiting on other
    /// transactions' locks.
    /// </summary>
    public NavireoOwnFiledObjectType GetDocumentOwnFieldType(string connectionString, int documentId)
    {
        const string query = """

                                select dok_Typ

                                from dbo.dok__Dokument (nolock)
                                where dok_Id = @documentId

                """;

        using var connection = new SqlConnection(connectionString);

        var documentType = connection.QueryFirstOrDefault<int>(query, new
        {
            documentId
        });

        // Only these four ids map to a kind. Any other value, such as the 0 from a missing row,
        // throws a plain Exception that names the id.
        return documentType switch
        {
            9 => NavireoOwnFiledObjectType.MM,
            11 => NavireoOwnFiledObjectType.WZ,
            16 => NavireoOwnFiledObjectType.ZK,
            13 => NavireoOwnFiledObjectType.RW,
            _ => throw new Exception($"Not known document type with type id: {documentType}")
        };
    }
}
