/*
 * Reads stock documents of the PZ, PW, MM and ZD kinds from a Subiekt SQL Server database when one
 * of their own-field columns holds the "send to WMS" value, and returns one row per document
 * position. GetWithStockItems first resolves, through the injected services, the own-field column
 * for each enabled document kind and the numeric status value. It then builds two Dapper
 * SqlBuilder templates: a CTE that picks matching document ids, and a select that joins those ids
 * to positions, products, counterparties and warehouses. Their SQL is concatenated and run as one
 * statement. GetDocumentType separately maps a document's stored type code to an own-field object
 * type.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Dapper;
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;
using EasyStorage.Common.Infrastructure.Database;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Enums;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.ES.Services;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Parameter.OwnField;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Parameter.OwnField.Product;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Purchase.Purchase.Models;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Stock.Product.Services.Db;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Purchase.Purchase.Services.Db;

/// <summary>
/// Keeps only injected services in readonly fields; each method opens its own connection, so no
/// database state survives between calls.
/// </summary>
public class PurchaseDbService
{
    private readonly ISubiektOwnFieldDbService _subiektOwnFieldDbService;
    private readonly ISubiektESActionDictionaryService _subiektESActionDictionaryService;
    /// <summary>
    /// Supplies the list of product types that the position query may return.
    /// </summary>
    private readonly ProductDbService _productDbService;
    /// <summary>
    /// Resolves the product own-field column that marks product sets to be exported as single
    /// products.
    /// </summary>
    private readonly ISubiektProductOwnFieldDbService _subiektProductOwnFieldDbService;

    public PurchaseDbService(
        ISubiektOwnFieldDbService subiektOwnFieldDbService,
        ISubiektESActionDictionaryService subiektESActionDictionaryService,
        ProductDbService productDbService,
        ISubiektProductOwnFieldDbService subiektProductOwnFieldDbService
    )
    {
        _subiektOwnFieldDbService = subiektOwnFieldDbService;
        _subiektESActionDictionaryService = subiektESActionDictionaryService;
        _productDbService = productDbService;
        _subiektProductOwnFieldDbService = subiektProductOwnFieldDbService;
    }

    /// <summary>
    /// maxResults limits distinct documents, not returned rows. wmsActionText names the document
    /// own-field that carries the status, and sendToWmsText names the dictionary entry whose id is
    /// the status value searched for.
    /// </summary>
    public async Task<List<PurchaseWithStockItemDbModel>> GetWithStockItems(string connectionString, string wmsActionText, string sendToWmsText, int maxResults,
        bool exportMm, bool exportPz, bool exportPw, bool exportZd, string wmsProductSetAsProductOwnFieldName, string wmsProductSetAsProductOwnFieldValue)
    {
        // With no kind enabled, returns an empty list without touching the database.
        if (!exportPz && !exportPw && !exportMm && !exportZd) return Enumerable.Empty<PurchaseWithStockItemDbModel>().ToList();

        string wmsActionPzDocumentOwnFieldName = null;

        if (exportPz)
        {
            // Each enabled kind must define the own-field, otherwise the call throws before any
            // query runs; the kinds are checked in the order PZ, PW, MM, ZD.
            wmsActionPzDocumentOwnFieldName = _subiektOwnFieldDbService.GetOwnFiledTypeName(
                connectionString, SubiektOwnFiledObjectType.Pz, wmsActionText);

            if (string.IsNullOrEmpty(wmsActionPzDocumentOwnFieldName)) throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
        }

        string wmsActionPwDocumentOwnFieldName = null;

        if (exportPw)
        {
            wmsActionPwDocumentOwnFieldName =
                _subiektOwnFieldDbService.GetOwnFiledTypeName(connectionString, SubiektOwnFiledObjectType.Pw, wmsActionText);

            if (string.IsNullOrEmpty(wmsActionPwDocumentOwnFieldName)) throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
        }

        string wmsActionMmDocumentOwnFieldName = null;
        
        if (exportMm)
        {
            wmsActionMmDocumentOwnFieldName =
                _subiektOwnFieldDbService.GetOwnFiledTypeName(connectionString, SubiektOwnFiledObjectType.Mm, wmsActionText);

            if (string.IsNullOrEmpty(wmsActionMmDocumentOwnFieldName)) throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
        }

        string wmsActionZdDocumentOwnFieldName = null;

        if (exportZd)
        {
            wmsActionZdDocumentOwnFieldName =
                _subiektOwnFieldDbService.GetOwnFiledTypeName(connectionString, SubiektOwnFiledObjectType.Zd, wmsActionText);

            if (string.IsNullOrEmpty(wmsActionZdDocumentOwnFieldName)) throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
        }

        // The dictionary id stored in the own-field columns; 0 is treated as "not found".
        var toEsStatus = _subiektESActionDictionaryService.GetWmsActionValue(connectionString, sendToWmsText);

        if (toEsStatus == 0) throw new ExternalIntegrationWmsActionFieldSendtoWmsValueDoesNotExistException();

        // The first list feeds the OR group of column checks, the second the IN list of document
        // types; both hold at most four entries.
        var wmsActionDocumentsOwnFields = new List<string>(4);
        var docTypesList = new List<SubiektDocumentType>(4);
        
        if (exportPz)
        {
            wmsActionDocumentsOwnFields.Add(wmsActionPzDocumentOwnFieldName);
            docTypesList.Add(SubiektDocumentType.Pz);
        }
        if (exportPw)
        {
            wmsActionDocumentsOwnFields.Add(wmsActionPwDocumentOwnFieldName);
            docTypesList.Add(SubiektDocumentType.Pw);
        }
        if (exportMm)
        {
            wmsActionDocumentsOwnFields.Add(wmsActionMmDocumentOwnFieldName);
            docTypesList.Add(SubiektDocumentType.Mm);
        }
        if (exportZd)
        {
            wmsActionDocumentsOwnFields.Add(wmsActionZdDocumentOwnFieldName);
            docTypesList.Add(SubiektDocumentType.Zd);
        }
       
        // An empty column name leaves StockType as the raw product type with no product-set
        // override.
        string wmsProductSetAsProductOwnFieldColumnName = string.Empty;
        
        if (!string.IsNullOrEmpty(wmsProductSetAsProductOwnFieldName))
        {
            wmsProductSetAsProductOwnFieldColumnName =
                _subiektProductOwnFieldDbService.GetProductOwnFieldTypeName(connectionString, wmsProductSetAsProductOwnFieldName);
        }
        
        // Neither builder binds parameters, so only RawSql is used. The CTE text must come first
        // because the select refers to PurchaseIds_CTE.
        var templates = GetPurchaseIdsSqlTemplate(wmsActionDocumentsOwnFields);
        var templateBuilder = GetPurchasesSqlTemplate(wmsProductSetAsProductOwnFieldColumnName);
        var sql = templates.RawSql + templateBuilder.RawSql;

        using var connection = new SqlConnection(connectionString);
        await connection.OpenAsync();

        // Dapper expands docTypes and productTypes into IN lists; addressType restricts the
        // supplier address join to the main address.
        var results = await connection.QueryAsync<PurchaseWithStockItemDbModel>(sql,
            new { toEsStatus, docTypes = docTypesList,
                addressType = SubiektAddressType.Main, mmDoc = SubiektDocumentType.Mm, maxResults,
                productTypes = _productDbService.GetProductTypesToImport(), stockTypeProduct = SubiektStockItemType.Product, stockTypeProductSet = SubiektStockItemType.ProductSet, wmsProductSetAsProductOwnFieldValue });

        await connection.CloseAsync();

        return results.ToList();
    }

    private SqlBuilder.Template GetPurchaseIdsSqlTemplate(List<string> wmsActionDocumentsOwnFieldsNames)
    {
        // Each document is matched to its own-field row by object id. DISTINCT plus ORDER BY id
        // makes OFFSET/FETCH return the first @maxResults qualifying ids in a stable order.
        var sql = @"
                                WITH PurchaseIds_CTE (Id)
                                AS
                                (
                                        select distinct document.dok_Id 'Id'
                                            from dbo.dok__Dokument document
	                                        join [dbo].[pw_Dane] ownFiled on document.dok_Id = ownFiled.pwd_IdObiektu
                                            /**where**/
                                            order by document.dok_Id
                                            offset 0 rows
                                            fetch next @maxResults rows only
                                )";

        var builder = new SqlBuilder();

        builder.Where("dok_Typ in @docTypes");

        foreach (var wmsActionDocumentsOwnFieldName in wmsActionDocumentsOwnFieldsNames)
        {
            // Column names cannot be bound as parameters, so each resolved name is inlined through
            // SqlHelper.QuoteName.
            builder.OrWhere($"ownFiled.{SqlHelper.QuoteName(wmsActionDocumentsOwnFieldName)} = @toEsStatus");
        }

        return builder.AddTemplate(sql);
    }

    /// <summary>
    /// Builds the row query that is appended after the CTE; it has no meaning on its own.
    /// </summary>
    private SqlBuilder.Template GetPurchasesSqlTemplate(string productSetAsProductOwnFieldColumnName)
    {
        var templateSql = new StringBuilder();
        
        // For MM documents the source warehouse fills the counterparty columns and the destination
        // warehouse (dok_OdbiorcaId) fills the warehouse columns. An MM from warehouse A to B
        // therefore gives kh_Symbol = A and mag_Symbol = B. Other kinds use the payer's symbol,
        // its address name and the document's own warehouse.
        templateSql.AppendLine(@"
                                                select document.dok_Id
                                                    ,document.dok_Typ
                                                    ,document.dok_NrPelny
                                                    ,document.dok_Uwagi
                                                    ,case
                                                        when document.dok_Typ = @mmDoc then document.dok_MagId
                                                        else document.dok_PlatnikId
                                                        end dok_PlatnikId
                                                    ,case
                                                        when document.dok_Typ = @mmDoc then warehouse.mag_Symbol
                                                        else supplier.kh_Symbol
                                                        end kh_Symbol
                                                    ,case
                                                        when document.dok_Typ = @mmDoc then warehouse.mag_Nazwa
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
                                            ");

        // A product whose type equals @stockTypeProductSet and whose own-field column equals the
        // configured value is reported as @stockTypeProduct; every other product keeps tw_Rodzaj.
        if (!string.IsNullOrEmpty(productSetAsProductOwnFieldColumnName))
        {
            templateSql.AppendLine($@"
                                        ,CASE
                                            WHEN product.tw_Rodzaj = @stockTypeProductSet and product.{SqlHelper.QuoteName(productSetAsProductOwnFieldColumnName)} = @wmsProductSetAsProductOwnFieldValue THEN @stockTypeProduct
                                            ELSE product.tw_Rodzaj
                                        END StockType");
        }
        else
        {
            templateSql.AppendLine(@",product.tw_Rodzaj StockType");
        }

        // A position belongs to the document through its warehouse-document id, or through its
        // trade-document id when that is null. Left joins keep documents that lack a supplier,
        // address or destination warehouse, and rows come out ordered by warehouse date.
        templateSql.AppendLine(@"
                                                from dbo.dok__Dokument document
                                                join PurchaseIds_CTE Pids on document.dok_Id = Pids.Id
	                                            join dbo.dok_Pozycja position ON document.dok_Id = COALESCE(position.ob_DokMagId, position.ob_DokHanId)
	                                            join dbo.tw__Towar product on position.ob_TowId = product.tw_Id
	                                            left join dbo.kh__Kontrahent supplier on document.dok_PlatnikId = supplier.kh_Id
                                                left join dbo.sl_Magazyn destWarehouse on dok_Typ = @mmDoc and dok_OdbiorcaId = destWarehouse.mag_Id
                                                left join [dbo].[adr__Ewid] address on document.dok_PlatnikId = address.adr_IdObiektu and address.adr_TypAdresu = @addressType
	                                            left join dbo.sl_Magazyn warehouse on document.dok_MagId = warehouse.mag_Id
	                                             /**where**/
                                                order by document.dok_DataMag");

        var builder = new SqlBuilder();

        // Applied after the CTE limit, so a document whose positions are all blocked or of other
        // types still uses one of the maxResults slots but yields no rows.
        builder.Where("product.tw_Rodzaj in @productTypes and product.tw_Zablokowany = 0");

        return builder.AddTemplate(templateSql.ToString());
    }

    /// <summary>
    /// Runs synchronously; Dapper opens the closed connection for the query. A missing document
    /// throws DocumentDoesntExistException, and a type code outside the four listed ones throws a
    /// plain Exception.
    /// </summary>
    public SubiektOwnFiledObjectType GetDocumentType(string connectionString, int documentId)
    {
        const string sql = @"
                                select dok_Typ
                                from dbo.dok__Dokument (nolock)
                                where dok_Id = @documentId
                ";

        using var connection = new SqlConnection(connectionString);

        // Returns null when no row matches, which is what distinguishes a missing document from a
        // known type.
        var documentTy = connection.QueryFirstOrDefault<int?>(sql, new
        {
            documentId
        });
       
        if (!documentTy.HasValue) throw new DocumentDoesntExistException();

        return documentTy switch
        {
            12 => SubiektOwnFiledObjectType.Pw,
            9 => SubiektOwnFiledObjectType.Mm,
            15 => SubiektOwnFiledObjectType.Zd,
            10 => SubiektOwnFiledObjectType.Pz,
            _ => throw new Exception($"Not known sale document type with dock id: {documentTy}")
        };
    }
} 
