/*
 * Reads warehouse (WM) documents flagged for sending to the WMS, returning one row per document
 * line joined to product, warehouse, customer and responsible-person data. GetWithProducts first
 * checks that the flag's dictionary value exists and resolves the product-set attribute id. It
 * then joins two SQL pieces: a CTE that picks the document ids, and a SELECT that joins on that
 * CTE. The CTE text must come first, because the SELECT refers to WarehouseDocumentsIds_CTE and
 * both run as a single statement.
 */
using Dapper;
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Administration.Dictionary.ES.Services;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Models;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Stock.Product.Services.Db;
using Microsoft.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Services.Db.WarehouseDocument
{
    public class WarehouseDocumentExportDbService
    {
        private readonly XLAttributeService _xlESActionDictionaryService;
        private readonly ProductDbService _productDbService;

        public WarehouseDocumentExportDbService(XLAttributeService xlESActionDictionaryService, ProductDbService productDbService)
        {
            _xlESActionDictionaryService = xlESActionDictionaryService;
            _productDbService = productDbService;
        }

        /// <summary>
        /// Returns an empty list when exportWm is false, before any database access. maxResults
        /// caps documents, not rows, so a document with three lines yields three rows.
        /// </summary>
        public async Task<List<SaleWithProductDbModel>> GetWithProducts(string connectionString, string wmsActionText, string sendToWmsText, bool exportWm, int maxResults, string productSetAsProductAttributeName, string productSetAsProductAttributeValue)
        {
            if (!exportWm)
                return Enumerable.Empty<SaleWithProductDbModel>().ToList();

            // Throws when no dictionary entry for WM documents carries the send-to-WMS value, so a
            // misconfigured dictionary stops the export instead of returning an empty result.
            if (exportWm && _xlESActionDictionaryService.GetAttributeDefinitionDictionaryValueIdByValue(connectionString, wmsActionText, sendToWmsText, XlEntityTypeEnum.DOCUMENT_WM) == 0)
            {
                throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.GetESToWm_EsActionDictionaryNotFound);
            }

            // Unlike the dictionary lookup, this id is not checked for 0. It only feeds the left
            // join that decides StockItemType.
            var productSetAsProductAttributeId = _xlESActionDictionaryService.GetAttributeDefinitionId(connectionString, productSetAsProductAttributeName, XlEntityTypeEnum.STOCK_PRODUCT_SET);
            
            var saleWithIdsSqlTemplate = GetWarehouseDocumentsIdsSqlTemplate(exportWm);
            var datasetSqlTemplate = GetWarehouseDocumentsSqlTemplate();
            var sql = saleWithIdsSqlTemplate.RawSql + datasetSqlTemplate.RawSql;

            using (var connection = new SqlConnection(connectionString))
            {
                await connection.OpenAsync();

                // Dapper expands the productTypes list into the values of the IN clause. The other
                // fields bind to same-named parameters in both SQL pieces.
                var results = await connection.QueryAsync<SaleWithProductDbModel>(sql, new
                {
                    productTypes = _productDbService.GetStockItemTypesToImport(),
                    exportWm,
                    wm = XlEntityTypeEnum.DOCUMENT_WM,
                    wmsActionText,
                    sendToWmsText,
                    maxResults,
                    productSetAsProductAttributeId,
                    productSetAsProductAttributeValue,
                });

                await connection.CloseAsync();

                return results.ToList();
            }
        }

        /// <summary>
        /// The builder has no clauses and the text has no placeholders, so RawSql comes back as
        /// written. The contractor's columns fill both the invoice and the shipping fields, and the
        /// name falls back to the acronym when Knt_Nazwa1 is null or empty. Quantity is rounded to
        /// a whole number, so 2.5 becomes 3. StockItemType is 2 only for Twr_Typ 2 products with no
        /// matching set-as-product attribute, whose value is compared after trimming spaces; all
        /// other products get 1. Lines with archived products, or with types outside productTypes,
        /// are dropped, so a document can lose some of its lines.
        /// </summary>
        private SqlBuilder.Template GetWarehouseDocumentsSqlTemplate()
        {
            string rawSql = @$"
                                        SELECT n.MaN_GIDNumer [DocumentId]
                                                ,[MnO_Opis] [Comment]	                                            
                                                ,(select CDN.NumerDokumentu(n.MaN_GIDTyp, n.MaN_SpeTyp, n.MaN_TrNTyp, n.MaN_TrNNumer, n.MaN_TrNRok, n.MaN_TrNSeria, n.MaN_TrNMiesiac)) [DocumentNumber]
		                                        ,M.MAG_Kod [WarehouseSymbol]
		                                        ,M.[MAG_Nazwa] [WarehouseName]
                                                ,n.MaN_GIDTyp [DocumentType]
                                                ,Knt_Akronim [InvoiceCustomerCode]
		                                        ,isnull(nullif(Knt_Nazwa1,''), Knt_Akronim) [InvoiceCustomerName] 
	                                            ,Knt_Kraj [InvoiceCustomerCountry]
	                                            ,Knt_Kraj [InvoiceCustomerCountryISOCode]
	                                            ,Knt_Ulica [InvoiceCustomerStreet]
	                                            ,Knt_Miasto [InvoiceCustomerCity]
                                                ,[Knt_KodP] [InvoiceCustomerPostCode]
                                                ,[Knt_NipE] [InvoiceCustomerTaxId]
                                                ,Knt_Akronim [ShippingCustomerCode]
		                                        ,isnull(nullif(Knt_Nazwa1,''), Knt_Akronim) [ShippingCustomerName] 
	                                            ,Knt_Kraj [ShippingCustomerCountry]
	                                            ,Knt_Kraj [ShippingCustomerCountryISOCode]
	                                            ,Knt_Ulica [ShippingCustomerStreet]
	                                            ,Knt_Miasto [ShippingCustomerCity]
                                                ,[Knt_KodP] [ShippingCustomerPostCode]
	                                            ,T.Twr_GIDNumer [ProductGid]
	                                            ,T.Twr_Kod [ProductCode]
	                                            ,CAST(ROUND(MaE_Ilosc,0) AS int) [Quantity]
                                                ,T.Twr_EAN [ProductBarcode]
                                                ,MaE_GIDNumer [ProductLineDocumentId]
                                                ,MaE_GIDLp [ProductLineNo]
                                                ,(
		                                            SELECT TOP(1) ope.Ope_Nazwisko
													from cdn.OpeKarty ope
													where ope.Ope_GIDNumer = Knt_OpeNumer
	                                                ) [ResponsiblePerson]
                                                ,(select cdn.TSToDate(n.[MaN_DataZatwierdzenia],0)) [CreateDate]
                                                ,case
                                                    when (T.Twr_Typ = 2 and A.[Atr_Id] is null) then 2
                                                    else 1
                                                    end [StockItemType]
	                                            FROM cdn.MagNag N
                                                join WarehouseDocumentsIds_CTE PIds on n.MaN_GIDNumer = PIds.MaN_GIDNumer
	                                            INNER JOIN cdn.MagElem ON MaE_GIDNumer = n.MaN_GIDNumer
		                                        inner join [CDN].[TwrKarty] T on [MaE_TwrNumer] = T.Twr_GIDNumer
                                                left join [CDN].[MaNOpisy] on [MnO_MaNNumer] =  n.MaN_GIDNumer
		                                        left join cdn.Magazyny M on n.MaN_MagDNumer = M.MAG_GIDNumer
	                                            LEFT JOIN [CDN].[KntKarty] ON Knt_GIDNumer = N.[MaN_KntNumer]
                                                left join [CDN].[Atrybuty] A on A.[Atr_ObiNumer] = T.Twr_GIDNumer and A.[Atr_AtkId] = @productSetAsProductAttributeId and LTRIM(RTRIM(A.[Atr_Wartosc])) = @productSetAsProductAttributeValue
	                                            WHERE T.Twr_Archiwalny = 0 and
                                                    T.Twr_Typ in @productTypes";

            var builder = new SqlBuilder();

            return builder.AddTemplate(rawSql);
        }

        private SqlBuilder.Template GetWarehouseDocumentsIdsSqlTemplate(bool exportWm)
        {
            string rawSql = $@"
                                WITH WarehouseDocumentsIds_CTE (MaN_GIDNumer)
                                AS
                                (
                                    select MaN_GIDNumer
                                    from [CDN].[MagNag]
                                    JOIN [CDN].[Atrybuty] ON Atr_ObiNumer = MaN_GIDNumer
                                    join [CDN].[AtrybutyKlasy] ON AtK_ID = Atr_AtkId
                                    /**where**/
                                    group by [MaN_GIDNumer], [MaN_DataZatwierdzenia]
                                    order by [MaN_DataZatwierdzenia]
                                    offset 0 rows
                                    fetch next @maxResults rows only
                                )";

            var builder = new SqlBuilder();

            builder.Where("[AtK_Nazwa] = @wmsActionText");
            builder.Where("Atr_Wartosc = @sendToWmsText");

            if (exportWm)
            {
                builder.OrWhere(@$"(
                                                    MaN_GIDTyp = @wm
                                                    AND Atr_ObiTyp = @wm
                                            )");
            }

            return builder.AddTemplate(rawSql);
        }
    }
}
