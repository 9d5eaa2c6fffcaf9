/*
 * Reads warehouse documents of the types enabled by flags (PZ, PW, MM, ZD) whose WMS-action own
 * field holds the "send to WMS" value, and returns one flat row per document position.
 * GetWithProducts first resolves, for each enabled type, the own-field column that stores the WMS
 * action, and the dictionary value that means "send". It stops with an exception if any of these
 * is missing. GetPurchasesIdsTemplate builds a CTE that picks matching document ids, one OR-ed
 * condition per enabled type. GetPurchasesTemplate builds the select that joins those ids to
 * positions, products, counterparties, addresses and warehouses. Both SQL texts are concatenated
 * into one statement and run with a single parameter object.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;
using EasyStorage.Common.Infrastructure.Database;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.ES.Services;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Parameter.OwnField.Db;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Purchase.Purchase.Models;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Stock.Product.Services.Db;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Purchase.Purchase.Services.Db;

public class PurchaseDbService : IPurchaseDbService
{
    /// <summary>
    /// Resolves, per document type, the own-field column name that matches the WMS action label.
    /// </summary>
    private readonly INavireoOwnFieldDbService _navireoOwnFieldDbService;
    /// <summary>
    /// Maps the "send to WMS" label to the numeric value stored in the own field.
    /// </summary>
    private readonly INavireoESActionDictionaryService _navireoEsActionDictionaryService;
    /// <summary>
    /// Supplies the product kinds allowed in the result.
    /// </summary>
    private readonly IProductDbService _productDbService;

    public PurchaseDbService(INavireoOwnFieldDbService subiektOwnFieldDbService,
                             INavireoESActionDictionaryService navireoEsActionDictionaryService,
                             IProductDbService productDbService)
    {
        _navireoOwnFieldDbService = subiektOwnFieldDbService;
        _navireoEsActionDictionaryService = navireoEsActionDictionaryService;
        _productDbService = productDbService;
    }

    /// <summary>
    /// maxResults limits the number of documents, not rows: the CTE takes that many ids and the
    /// outer query then expands each into its positions, so 10 documents with 5 positions each can
    /// give 50 rows.
    /// </summary>
    public async Task<List<PurchaseWithProductDbModel>> GetWithProducts(string connectionString,
                                                                        string wmsActionText,
                                                                        string sendToWmsText,
                                                                        bool exportPzDocuments,
                                                                        bool exportPwDocuments,
                                                                        bool exportMmDocuments,
                                                                        bool exportZdDocuments,
                                                                        int maxResults)
    {
        // With no type enabled the OR-ed where clause would be empty, so return before touching
        // the database.
        if (!exportPzDocuments && !exportPwDocuments && !exportMmDocuments && !exportZdDocuments)
        {
            return Enumerable.Empty<PurchaseWithProductDbModel>().ToList();
        }

        string pzWmsActionOwnFieldName = null;
        if (exportPzDocuments)
        {
            // The own-field column name is looked up per type because each document type has its
            // own column; a null or empty name means the configured label has no field, and the
            // export cannot filter on it.
            pzWmsActionOwnFieldName = _navireoOwnFieldDbService.GetOwnFiledTypeName(connectionString, NavireoOwnFiledObjectType.PZ, wmsActionText);

            if (string.IsNullOrEmpty(pzWmsActionOwnFieldName))
            {
                throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
            }
        }

        string pwWmsActionOwnFieldName = null;
        if (exportPwDocuments)
        {
            pwWmsActionOwnFieldName = _navireoOwnFieldDbService.GetOwnFiledTypeName(connectionString, NavireoOwnFiledObjectType.PW, wmsActionText);

            if (string.IsNullOrEmpty(pwWmsActionOwnFieldName))
            {
                throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
            }
        }

        string mmWmsActionOwnFieldName = null;
        if (exportMmDocuments)
        {
            mmWmsActionOwnFieldName = _navireoOwnFieldDbService.GetOwnFiledTypeName(connectionString, NavireoOwnFiledObjectType.MM, wmsActionText);

            if (string.IsNullOrEmpty(mmWmsActionOwnFieldName))
            {
                throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
            }
        }

        string zdWmsActionOwnFieldName = null;
        if (exportZdDocuments)
        {
            zdWmsActionOwnFieldName = _navireoOwnFieldDbService.GetOwnFiledTypeName(connectionString, NavireoOwnFiledObjectType.ZD, wmsActionText);

            if (string.IsNullOrEmpty(zdWmsActionOwnFieldName))
            {
                throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
            }
        }

        // The connection is opened only after all own-field names are known, so a missing field
        // throws before any connection is made.
        using var connection = new SqlConnection(connectionString);
        await connection.OpenAsync();

        // The value comes from its own lookup with the connection string, not from this
        // connection; 0 is treated as "label not found".
        var sendToEsWmsAction = _navireoEsActionDictionaryService.GetWmsActionValue(connectionString, sendToWmsText);
        if (sendToEsWmsAction == 0)
        {
            throw new ExternalIntegrationWmsActionFieldSendtoWmsValueDoesNotExistException();
        }

        // Only the names of enabled types are used; the others stay null and are never put into
        // the SQL.
        var purchasesIdsTemplate = GetPurchasesIdsTemplate(exportPzDocuments,
                                                           exportPwDocuments,
                                                           exportMmDocuments,
                                                           exportZdDocuments,
                                                           pzWmsActionOwnFieldName,
                                                           pwWmsActionOwnFieldName,
                                                           mmWmsActionOwnFieldName,
                                                           zdWmsActionOwnFieldName);

        var purchasesTemplate = GetPurchasesTemplate();

        // Gives "WITH PurchasesIds_CTE ... select ...", one statement in which the select can
        // reference the CTE; RawSql is read here, after GetPurchasesTemplate has added its where
        // clause, so that clause is included.
        string sql = purchasesIdsTemplate.RawSql + purchasesTemplate.RawSql;

        // Dapper binds the enum values as their underlying integers and expands the two list
        // parameters used with IN into one parameter per element.
        var results = await connection.QueryAsync<PurchaseWithProductDbModel>(sql,
                                                                              new
                                                                              {
                                                                                  addressType = NavireoAddressType.Main,
                                                                                  pwDoc = NavireoDocumentType.PW,
                                                                                  mmDoc = NavireoDocumentType.MM,
                                                                                  pzDoc = NavireoDocumentType.PZ,
                                                                                  zdDoc = NavireoDocumentType.ZD,
                                                                                  maxResults = maxResults,
                                                                                  toEsStatus = sendToEsWmsAction,
                                                                                  productTypes = _productDbService.GetProductTypesToImport(),
                                                                                  commercialDocumentTypes = GetCommercialDocumentTypes(),
                                                                              });

        await connection.CloseAsync();

        return results.ToList();
    }

    /// <summary>
    /// Builds the outer select over the ids chosen by the CTE, with one row per position of an
    /// allowed, unblocked product, ordered by the document's warehouse date.
    /// </summary>
    private static SqlBuilder.Template GetPurchasesTemplate()
    {
        // The case expressions reshape MM and PW documents, which have no supplier: PW and MM take
        // kh_Symbol and the name from the document's warehouse, MM takes dok_PlatnikId from
        // dok_MagId, and MM reports the receiving warehouse, reached through dok_OdbiorcaId, as
        // its mag_Symbol and mag_Nazwa. Positions are linked through ob_DokHanId for commercial
        // types (ZD) and through ob_DokMagId for all others. Only joins to positions, products and
        // the CTE are inner joins, so a missing supplier, address or warehouse gives nulls, not
        // dropped rows.
        var purchasesDocumentTemplate = $@"
                                         select document.dok_Id
                                                ,document.dok_Typ
                                                ,document.dok_NrPelny
                                                ,document.dok_Uwagi
                                                ,case
                                                    when document.dok_Typ = @mmDoc then document.dok_MagId
                                                    else document.dok_PlatnikId
                                                    end dok_PlatnikId
                                                ,case
                                                    when document.dok_Typ in (@pwDoc, @mmDoc) then warehouse.mag_Symbol
                                                    else supplier.kh_Symbol
                                                    end kh_Symbol
                                                ,case
                                                    when document.dok_Typ in (@pwDoc, @mmDoc) then warehouse.mag_Nazwa
                                                    else address.adr_NazwaPelna
                                                    end adr_NazwaPelna
                                                ,case
                                                    when document.dok_Typ = @mmDoc then destWarehouse.mag_Id
                                                    else document.dok_MagId
                                                    end dok_MagId
                                                ,case
                                                    when document.dok_Typ = @mmDoc then destWarehouse.mag_Symbol
                                                    else warehouse.mag_Symbol
                                                    end mag_Symbol
                                                ,case
                                                    when document.dok_Typ = @mmDoc then destWarehouse.mag_Nazwa
                                                    else warehouse.mag_Nazwa
                                                    end mag_Nazwa
		                                        ,position.ob_TowId
		                                        ,product.tw_Symbol
		                                        ,product.tw_PodstKodKresk
		                                        ,position.ob_IloscMag
                                            from dbo.dok__Dokument document
                                            join PurchasesIds_CTE PIds on document.dok_Id = PIds.dok_Id
                                            join dbo.dok_Pozycja position
                                            on document.dok_Id =
                                            case
                                            when document.dok_Typ IN @commercialDocumentTypes THEN position.ob_DokHanId
                                            else  position.ob_DokMagId
                                            end
	                                        join dbo.tw__Towar product on position.ob_TowId = product.tw_Id
	                                        left join dbo.kh__Kontrahent supplier on document.dok_PlatnikId = supplier.kh_Id
                                            left join dbo.sl_Magazyn destWarehouse on dok_Typ = @mmDoc and dok_OdbiorcaId = destWarehouse.mag_Id
                                            left join [dbo].[adr__Ewid] address on document.dok_PlatnikId = address.adr_IdObiektu and address.adr_TypAdresu = @addressType
	                                        left join dbo.sl_Magazyn warehouse on document.dok_MagId = warehouse.mag_Id
                                            /**where**/
                                            order by document.dok_DataMag";

        var purchasesDocumentBuilder = new SqlBuilder();
        var purchasesDocumentTemplates = purchasesDocumentBuilder.AddTemplate(purchasesDocumentTemplate);
        // Applied after the CTE's limit, so a document whose positions are all filtered out still
        // uses one of the maxResults slots but returns no rows.
        purchasesDocumentBuilder.Where("product.tw_Rodzaj in @productTypes and product.tw_Zablokowany = 0");
        return purchasesDocumentTemplates;
    }

    private static SqlBuilder.Template GetPurchasesIdsTemplate(bool exportPzDocuments,
                                                    bool exportPwDocuments,
                                                    bool exportMmDocuments,
                                                    bool exportZdDocuments,
                                                    string pzWmsActionOwnFieldName,
                                                    string pwWmsActionOwnFieldName,
                                                    string mmWmsActionOwnFieldName,
                                                    string zdWmsActionOwnFieldName)
    {
        // offset 0 rows is required because SQL Server accepts fetch next only together with
        // offset; the ORDER BY inside the CTE is allowed only because of that paging clause.
        var purchasesIdsTemplate = $@"
                                WITH PurchasesIds_CTE  (dok_Id)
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
                                ";

        // Each enabled type adds one OrWhere, so the template's where marker becomes conditions
        // joined by OR; GetWithProducts ensures at least one type is enabled.
        var purchasesIdsTemplateBuilder = new SqlBuilder();

        if (exportPzDocuments)
        {
            // Column names cannot be passed as SQL parameters, so the resolved own-field name is
            // put into the text through SqlHelper.QuoteName, while the type and status are still
            // bound as @pzDoc and @toEsStatus.
            purchasesIdsTemplateBuilder.OrWhere($@"(
                                            document.dok_Typ = @pzDoc
                                            AND
                                            ownFiled.{SqlHelper.QuoteName(pzWmsActionOwnFieldName)} = @toEsStatus
                                        )");
        }
        
        if (exportPwDocuments)
        {
            purchasesIdsTemplateBuilder.OrWhere($@"(
                                            document.dok_Typ = @pwDoc
                                            AND
                                            ownFiled.{SqlHelper.QuoteName(pwWmsActionOwnFieldName)} = @toEsStatus
                                        )");
        }

        if (exportMmDocuments)
        {
            purchasesIdsTemplateBuilder.OrWhere($@"(
                                            document.dok_Typ = @mmDoc
                                            AND
                                            ownFiled.{SqlHelper.QuoteName(mmWmsActionOwnFieldName)} = @toEsStatus
                                        )");
        }

        if (exportZdDocuments)
        {
            purchasesIdsTemplateBuilder.OrWhere($@"(
                                            document.dok_Typ = @zdDoc
                                            AND
                                            ownFiled.{SqlHelper.QuoteName(zdWmsActionOwnFieldName)} = @toEsStatus
                                        )");
        }

        return purchasesIdsTemplateBuilder.AddTemplate(purchasesIdsTemplate);
    }

    /// <summary>
    /// Lists the types whose positions are linked by ob_DokHanId instead of ob_DokMagId; currently
    /// only ZD.
    /// </summary>
    public List<NavireoDocumentType> GetCommercialDocumentTypes()
    {
        return new List<NavireoDocumentType>
        {
            NavireoDocumentType.ZD,
        };
    }
}
