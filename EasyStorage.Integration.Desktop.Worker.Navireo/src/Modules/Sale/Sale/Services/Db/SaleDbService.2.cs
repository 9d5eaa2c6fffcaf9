/*
 * Reads sale-side Navireo documents of type MM, WZ, ZK and RW that are marked for sending to WMS,
 * returning one row per document position. GetWithProducts checks that the WMS action own field
 * exists for each requested type and looks up the dictionary value meaning send-to-WMS. It then
 * runs a single SQL batch. In that batch, GetSalesIdsTemplate builds a CTE that picks up to
 * maxResults matching document ids, and GetSalesTemplate joins those ids to positions, products,
 * warehouses, counterparties and addresses. GetDocumentOwnFieldType separately maps one document's
 * type id to its own-field object type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;
using EasyStorage.Common.Infrastructure.Database;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.ES.Services;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Parameter.OwnField.Db;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Sale.Sale.Models;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Stock.Product.Services.Db;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Sale.Sale.Services.Db
{
    public class SaleDbService
    {
        private readonly INavireoOwnFieldDbService _navireoOwnFieldDbService;
        private readonly INavireoESActionDictionaryService _navireoESActionDictionaryService;
        private readonly IProductDbService _productDbService;

        public SaleDbService(
            INavireoOwnFieldDbService navireoOwnFieldDbService,
            INavireoESActionDictionaryService navireoESActionDictionaryService,
            IProductDbService productDbService
        )
        {
            _navireoOwnFieldDbService = navireoOwnFieldDbService;
            _navireoESActionDictionaryService = navireoESActionDictionaryService;
            _productDbService = productDbService;
        }

        /// <summary>
        /// maxResults limits documents, not rows, because it is applied inside the id CTE. For
        /// example, with maxResults 2 and two documents holding 3 and 4 positions, seven rows come
        /// back. Rows are ordered by dok_DataMag.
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

            // Without at least one type, GetSalesIdsTemplate would add no condition, and the CTE
            // would match every document joined to pw_Dane. An empty list is returned instead.
            if (!mmDocuments && !wzDocuments && !zkDocuments && !rwDocuments)
            {
                return Enumerable.Empty<SaleWithProductDbModel>().ToList();
            }

            // Each own-field name is looked up only when its type is requested. The empty string
            // left for an unrequested type is never placed in SQL, because GetSalesIdsTemplate
            // checks the same flag.
            var mmDocumentOwnFieldName = string.Empty;
            if (mmDocuments)
            {
                mmDocumentOwnFieldName = _navireoOwnFieldDbService.GetOwnFiledTypeName(
                    connectionString,
                    NavireoOwnFiledObjectType.MM,
                    wmsActionText
                );

                if (string.IsNullOrEmpty(mmDocumentOwnFieldName))
                {
                    throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
                }
            }

            var wzDocumentOwnFieldName = string.Empty;
            if (wzDocuments)
            {
                wzDocumentOwnFieldName = _navireoOwnFieldDbService.GetOwnFiledTypeName(
                    connectionString,
                    NavireoOwnFiledObjectType.WZ,
                    wmsActionText
                );

                if (string.IsNullOrEmpty(wzDocumentOwnFieldName))
                {
                    throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
                }
            }

            var zkDocumentOwnFieldName = string.Empty;
            if (zkDocuments)
            {
                zkDocumentOwnFieldName = _navireoOwnFieldDbService.GetOwnFiledTypeName(
                    connectionString,
                    NavireoOwnFiledObjectType.ZK,
                    wmsActionText
                );

                if (string.IsNullOrEmpty(zkDocumentOwnFieldName))
                {
                    throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
                }
            }

            var rwDocumentOwnFieldName = string.Empty;
            if (rwDocuments)
            {
                rwDocumentOwnFieldName = _navireoOwnFieldDbService.GetOwnFiledTypeName(
                    connectionString,
                    NavireoOwnFiledObjectType.RW,
                    wmsActionText
                );

                if (string.IsNullOrEmpty(rwDocumentOwnFieldName))
                {
                    throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
                }
            }

            using (var connection = new SqlConnection(connectionString))
            {
                await connection.OpenAsync();

                // The dictionary lookup uses the connection string, not this opened connection. A
                // result of zero means the send-to-WMS value is absent, and the query is not run.
                var wmsActionValue = _navireoESActionDictionaryService.GetWmsActionValue(
                    connectionString,
                    sendToWmsText
                );

                if (wmsActionValue == 0)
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

                // The CTE text must come first, because the main select joins SaleIds_CTE and a
                // WITH clause has to open the statement.
                var sql = salesIdsTemplate.RawSql + salesTemplate.RawSql;
                // Only the RawSql of each template is used, so every @name in both SQL texts must
                // be supplied by this anonymous object. Dapper sends the enum values as their
                // integers and expands productTypes into an IN list.
                var results = await connection
                    .QueryAsync<SaleWithProductDbModel>(
                             sql,
                             new
                             {
                                 mmDoc = NavireoDocumentType.MM,
                                 zkDoc = NavireoDocumentType.ZK,
                                 rwDoc = NavireoDocumentType.RW,
                                 wzDoc = NavireoDocumentType.WZ,
                                 maxResults,
                                 toEsStatus = wmsActionValue,
                                 addressMain = NavireoAddressType.Main,
                                 productTypes = _productDbService.GetProductTypesToImport()
                             }
                    );

                await connection.CloseAsync();

                return results.ToList();
            }
        }

        /// <summary>
        /// Builds the row query over the ids in SaleIds_CTE. The inner joins to positions and
        /// products drop documents that have no position with an importable, unblocked product.
        /// </summary>
        private static SqlBuilder.Template GetSalesTemplate()
        {
            // Positions join on ob_DokHanId for ZK and on ob_DokMagId for every other type. For
            // MM, dok_OdbiorcaId is read as a target warehouse id, so the codes and names come
            // from that warehouse. The address joins exclude MM, so the address columns are null
            // for MM. For other types, customer data comes from the payer's main address and
            // shipping data from the receiver's main address.
            var query = $@"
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
                                            order by document.dok_DataMag";

            var builder = new SqlBuilder();
            // The parameters given here never reach the query, because the caller passes only
            // RawSql and its own parameter object.
            var template = builder.AddTemplate(query, new
            {
                addressMain = NavireoAddressType.Main,
            });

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
            var query = $@"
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
                                ";

            var builder = new SqlBuilder();
            // Each requested type adds an OrWhere clause, and SqlBuilder joins these with OR. For
            // example, with MM and ZK requested the filter becomes (type MM and its field =
            // @toEsStatus) OR (type ZK and its field = @toEsStatus). The own-field column name is
            // read from the database and passed through SqlHelper.QuoteName before being inserted,
            // because a column name cannot be sent as a parameter.
            if (mmDocuments)
            {
                builder.OrWhere(@$"(
                                            document.dok_Typ = @mmDoc
                                            AND
                                            ownFiled.{SqlHelper.QuoteName(mmDocumentOwnFieldName)} = @toEsStatus
                                        )");
            }

            if (wzDocuments)
            {
                builder.OrWhere(@$"(
                                            document.dok_Typ = @wzDoc
                                            AND
                                            ownFiled.{SqlHelper.QuoteName(wzDocumentOwnFieldName)} = @toEsStatus
                                        )");
            }

            if (zkDocuments)
            {
                builder.OrWhere(@$"(
                                            document.dok_Typ = @zkDoc
                                            AND
                                            ownFiled.{SqlHelper.QuoteName(zkDocumentOwnFieldName)} = @toEsStatus
                                        )");
            }

            if (rwDocuments)
            {
                builder.OrWhere(@$"(
                                            document.dok_Typ = @rwDoc
                                            AND
                                            ownFiled.{SqlHelper.QuoteName(rwDocumentOwnFieldName)} = @toEsStatus
                                        )");
            }

            var template = builder.AddTemplate(query);
            return template;
        }



        /// <summary>
        /// Only MM, WZ, ZK and RW are mapped. Any other type id throws.
        /// </summary>
        public NavireoOwnFiledObjectType GetDocumentOwnFieldType(string connectionString, int documentId)
        {
            // The connection is not opened here; Dapper opens a closed connection for the query
            // and closes it again.
            using (var connection = new SqlConnection(connectionString))
            {
                // QueryFirstOrDefault<int> returns 0 when no document has this id. That 0 matches
                // no case, so a missing document ends in the exception below with type id 0.
                var documentType = connection.QueryFirstOrDefault<int>(
                    @"

                                select dok_Typ

                                from dbo.dok__Dokument (nolock)
                                where dok_Id = @documentId

                ",
                    new
                    {
                        documentId
                    }
                );

                switch (documentType)
                {
                    case (int)NavireoDocumentType.MM:
                        return NavireoOwnFiledObjectType.MM;

                    case (int)NavireoDocumentType.WZ:
                        return NavireoOwnFiledObjectType.WZ;

                    case (int)NavireoDocumentType.ZK:
                        return NavireoOwnFiledObjectType.ZK;

                    case (int)NavireoDocumentType.RW:
                        return NavireoOwnFiledObjectType.RW;
                }

                throw new Exception($"Not known document type with type id: {documentType}");
            }
        }
    }
}
