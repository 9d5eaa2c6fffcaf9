/*
 * Records a sale document's warehouse export status in the XL attribute table. It loads the
 * document and resolves three attribute ids (action, number and state) through the attribute
 * service, then runs one SQL batch that sets or creates the matching attribute rows. Every lookup
 * runs before the connection opens, so a missing document or a zero attribute id throws a
 * business-logic exception and nothing is written.
 */
using Dapper;
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Common.Modules.Sale.Sale;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Administration.Dictionary.ES.Services;
using EasyStorage.Integration.Common.Shared.Consts;
using Microsoft.Data.SqlClient;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.Extensions;
using SaleStateResource = EasyStorage.Common.Modules.Sale.Sale.Resources.SaleState;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Services.Db
{
    public class SaleUpdateDbService
    {
        private readonly XLAttributeService _xlAttributeService;
        private readonly SaleDbService _saleDbService;

        public SaleUpdateDbService(XLAttributeService xlAttributeService, SaleDbService saleDbService)
        {
            _xlAttributeService = xlAttributeService;
            _saleDbService = saleDbService;
        }

        /// <summary>
        /// Returns true when the batch reports at least one affected row. The action attribute is
        /// only updated and never inserted, so a document without that row gets no action value.
        /// The number and state rows are created when they are absent.
        /// </summary>
        public async Task<bool> UpdateESState(string connectionString, int docId, string saleReferenceType, string saleNumber, SaleState saleState, string wmsActionText, string wmsNumberText, string wmsStateText)
        {
            //PRE CHECKS

                var saleInfo = await _saleDbService.GetDocumentInfo(connectionString, docId, saleReferenceType);
                // Checked first, since the type and company id from this record drive every later
                // lookup and insert.
                if (saleInfo == null)
                {
                    throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.UpdateESState_SaleInfoModelNull);
                }

                // ZS documents use an alternative type only for the attribute definition lookups.
                // The SQL below still filters and inserts with the document's own type.
                var type = saleInfo.Type == XlEntityTypeEnum.DOCUMENT_ZS ? XlEntityTypeEnum.DOCUMENT_ZS_ALTERNATIVE_TYPE : saleInfo.Type;

                // Resolves the id of the action dictionary entry whose value is the in-WMS text. A
                // result of 0 means no such entry exists.
                var wmsActionAttributeId = _xlAttributeService.GetAttributeDefinitionDictionaryValueIdByValue(connectionString, wmsActionText, ImportConsts.GetInWmsTextDefault(), type);
                if (wmsActionAttributeId == 0)
                {
                    throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.UpdateESState_WmsActionAttributeIdAttKeyNameNotFound);
                }

                var wmsNumberAttributeId = _xlAttributeService.GetAttributeDefinitionId(connectionString, wmsNumberText, type);
                if (wmsNumberAttributeId == 0)
                {
                    throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.UpdateESState_WmsNumberAttributeIdAttKeyNameNotFound);
                }

                var wmsStateAttributeId = _xlAttributeService.GetAttributeDefinitionId(connectionString, wmsStateText, type);
                if (wmsStateAttributeId == 0)
                {
                    throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.UpdateESState_WmsStateAttributeIdAttKeyNameNotFound);
                }

            //DO

                using (var connection = new SqlConnection(connectionString))
                {
                    await connection.OpenAsync();
                    
                    // The early exit skips every update when the state is NEW and the action
                    // attribute already holds the in-WMS text, so a repeated NEW report leaves the
                    // rows untouched. The number attribute is inserted with an empty value and
                    // then updated, so the existing and new paths end with the same value. Insert
                    // SQL comes from the attribute service and is interpolated into the batch
                    // text, while all other values are passed as parameters.
                    var rowsAffected = await connection.ExecuteAsync(@$"

                    --CHECK IF SALE IS IN NEW STATE AND IS ALREADY MARKED AS IMPORTED TO WMS
                    if @saleStateName = 'NEW' and exists (select 1 from [CDN].[Atrybuty] where [Atr_ObiNumer] = @docId and Atr_ObiTyp = @docType and [Atr_AtkId] = @wmsActionAttributeId and [Atr_Wartosc] = @inWms)
                    begin
                        select 1
                        return
                    end

                    --AKCJA WMS
                        update [CDN].[Atrybuty]
                        set [Atr_Wartosc] = @inWms
                        where [Atr_ObiNumer] = @docId and Atr_ObiTyp = @docType and [Atr_AtkId] = @wmsActionAttributeId

                    --SALE NUMBER
                    if not exists (select 1 from [CDN].[Atrybuty] where [Atr_ObiNumer] = @docId and Atr_ObiTyp = @docType and [Atr_AtkId] = @wmsNumberAttributeId)
                    begin {_xlAttributeService.GetInsertAttributeSql((int)saleInfo.Type, docId, saleInfo.CompanyId, wmsNumberAttributeId, string.Empty)}
                    end

                            update [CDN].[Atrybuty]
                            set [Atr_Wartosc] = @saleNumber
                            where [Atr_ObiNumer] = @docId and Atr_ObiTyp = @docType and [Atr_AtkId] = @wmsNumberAttributeId

                    --SALE STATE
                    if exists (select 1 from [CDN].[Atrybuty] where [Atr_ObiNumer] = @docId and Atr_ObiTyp = @docType and [Atr_AtkId] = @wmsStateAttributeId)
                    begin
                            update [CDN].[Atrybuty]
                            set [Atr_Wartosc] = @saleState
                            where [Atr_ObiNumer] = @docId and Atr_ObiTyp = @docType and [Atr_AtkId] = @wmsStateAttributeId
                    end
                    else
                    begin {_xlAttributeService.GetInsertAttributeSql((int)saleInfo.Type, docId, saleInfo.CompanyId, wmsStateAttributeId, SaleStateResource.ResourceManager.GetLocalizedString(saleState))}
                    end
                ", new
                {
                    docId,
                    docType = saleInfo.Type,
                    wmsActionAttributeId,
                    wmsNumberAttributeId,
                    wmsStateAttributeId,
                    saleNumber,
                    saleState = SaleStateResource.ResourceManager.GetLocalizedString(saleState),
                    saleStateName = saleState.ToString().ToUpperInvariant(),
                    inWms = ImportConsts.GetInWmsTextDefault(),
                    
                });
                    await connection.CloseAsync();

                    return rowsAffected > 0;
                }
        }
    }
}
