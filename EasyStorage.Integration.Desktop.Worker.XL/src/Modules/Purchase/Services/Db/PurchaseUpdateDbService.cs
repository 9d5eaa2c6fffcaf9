/*
 * Writes a WMS purchase number and state back onto an XL document as attributes. UpdateESState
 * loads the document's type and company through IPurchaseDbService and resolves three attribute
 * ids through XLAttributeService. It throws a business exception when the document is missing or
 * any id is 0. It then sends one SQL batch that sets the action attribute to the in-WMS text and
 * updates or inserts the number and state attributes.
 */
using Dapper;
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Modules.Purchase.Purchase;
using PurchaseStateResources = EasyStorage.Common.Modules.Purchase.Purchase.Resources.PurchaseState;
using EasyStorage.Integration.Common.Shared.Consts;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Administration.Dictionary.ES.Services;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Services.Db;

public class PurchaseUpdateDbService : IPurchaseUpdateDbService
{
    private readonly XLAttributeService _xlAttributeService;
    private readonly IPurchaseDbService _purchaseDbService;

    public PurchaseUpdateDbService(XLAttributeService xlAttributeService, IPurchaseDbService purchaseDbService)
    {
        _xlAttributeService = xlAttributeService;
        _purchaseDbService = purchaseDbService;
    }

    public async Task<bool> UpdateESState(string connectionString, int documentId, string documentReferenceType, string esPurchaseNumber, PurchaseState esPurchaseState, string wmsActionText, string wmsNumberText, string wmsStateText)
    {
        var purchaseInfo = await _purchaseDbService.GetDocumentInfo(connectionString, documentId, documentReferenceType);
        if (purchaseInfo == null)
        {
            throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.PurchaseNotFound);
        }

        // The action lookup uses the default in-WMS text, not a value from the caller. That text
        // must therefore exist in the action attribute's dictionary for this document type, or the
        // update stops here.
        var wmsActionAttributeId = _xlAttributeService.GetAttributeDefinitionDictionaryValueIdByValue(connectionString, wmsActionText, ImportConsts.GetInWmsTextDefault(), purchaseInfo.Type);
        if (wmsActionAttributeId == 0)
        {
            throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.XlAttributeWmsActionClassNotFound);
        }

        // The number and state attributes need only a definition for this document type. Their
        // rows may be missing on the document, in which case the batch inserts them.
        var wmsNumberAttributeId = _xlAttributeService.GetAttributeDefinitionId(connectionString, wmsNumberText, purchaseInfo.Type);
        if (wmsNumberAttributeId == 0)
        {
            throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.XlAttributeWmsNumberClassNotFound);
        }

        var wmsStateAttributeId = _xlAttributeService.GetAttributeDefinitionId(connectionString, wmsStateText, purchaseInfo.Type);
        if (wmsStateAttributeId == 0)
        {
            throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.XlAttributeWmsStateClassNotFound);
        }

        using var connection = new SqlConnection(connectionString);
        await connection.OpenAsync();

        // If the state text is 'NEW' and the action attribute already holds the in-WMS text, the
        // batch ends before any update, so a repeated NEW report leaves existing values alone.
        // Otherwise the action attribute is updated only where a row exists, since it has no
        // insert branch. The insert statements are generated by XLAttributeService and placed into
        // the SQL text itself, while the update paths use bound parameters.
        var rowsAffected = await connection.ExecuteAsync($@"

                    --CHECK IF PURCHASE IS IN NEW STATE AND IS ALREADY MARKED AS IMPORTED TO WMS
                    if @purchaseState = 'NEW' and exists (select 1 from [CDN].[Atrybuty] where [Atr_ObiNumer] = @docId and Atr_ObiTyp = @docType and [Atr_AtkId] = @wmsActionAttributeId and [Atr_Wartosc] = @inWms)
                    begin
                        select 1
                        return
                    end

                    --AKCJA WMS
                        update [CDN].[Atrybuty]
                        set [Atr_Wartosc] = @inWms
                        where [Atr_ObiNumer] = @docId and Atr_ObiTyp = @docType and [Atr_AtkId] = @wmsActionAttributeId

                    --PURCHASE NUMBER
                    if exists (select 1 from [CDN].[Atrybuty] where [Atr_ObiNumer] = @docId and Atr_ObiTyp = @docType and [Atr_AtkId] = @wmsNumberAttributeId)
                    begin
                            update [CDN].[Atrybuty]
                            set [Atr_Wartosc] = @esPurchaseNumber
                            where [Atr_ObiNumer] = @docId and Atr_ObiTyp = @docType and [Atr_AtkId] = @wmsNumberAttributeId
                    end
                    else
                    begin {_xlAttributeService.GetInsertAttributeSql((int)purchaseInfo.Type, documentId, purchaseInfo.CompanyId, wmsNumberAttributeId, esPurchaseNumber)}
                    end

                    --PURCHASE STATE
                    if exists (select 1 from [CDN].[Atrybuty] where [Atr_ObiNumer] = @docId and Atr_ObiTyp = @docType and [Atr_AtkId] = @wmsStateAttributeId)
                    begin
                            update [CDN].[Atrybuty]
                            set [Atr_Wartosc] = @purchaseState
                            where [Atr_ObiNumer] = @docId and Atr_ObiTyp = @docType and [Atr_AtkId] = @wmsStateAttributeId
                    end
                    else
                    begin {_xlAttributeService.GetInsertAttributeSql((int)purchaseInfo.Type, documentId, purchaseInfo.CompanyId, wmsStateAttributeId, PurchaseStateResources.ResourceManager.GetLocalizedString(esPurchaseState))}
                    end
                ", new
        {
            docId = documentId,
            docType = purchaseInfo.Type,
            wmsActionAttributeId,
            wmsNumberAttributeId,
            wmsStateAttributeId,
            esPurchaseNumber,
            purchaseState = PurchaseStateResources.ResourceManager.GetLocalizedString(esPurchaseState),
            inWms = ImportConsts.GetInWmsTextDefault()
        });

        await connection.CloseAsync();
        return rowsAffected > 0;
    }
}
