/*
 * Stores imported parcel tracking numbers on a sale document as a list attribute. Process first
 * reads the document's id, type and company through SaleDbService. It then resolves the attribute
 * definition named by WmsParcelTrackingNumbersText for that type and writes the numbers through
 * XLAttributeService. Each step must succeed before the next runs, and failures surface as
 * exceptions rather than as a false return.
 */
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Dispatch.Parcel.Xl;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Administration.Dictionary.ES.Services;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Services.Db;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Services.EventProcessing.Parcel;

public class ProcessImportedParcelsService
{
    private SaleDbService _saleDbService;
    private XLAttributeService _xlAttributeService;

    public ProcessImportedParcelsService(SaleDbService saleDbService, XLAttributeService xlAttributeService)
    {
        _saleDbService = saleDbService;
        _xlAttributeService = xlAttributeService;
    }

    public async Task<bool> Process(XlProcessImportedParcelsSettings xlProcessImportedParcelsSettings)
    {
        var saleInfo = await _saleDbService.GetDocumentInfo(xlProcessImportedParcelsSettings.ConnectionString,
            xlProcessImportedParcelsSettings.DocumentId, xlProcessImportedParcelsSettings.DocumentReferenceType);
        // A missing document stops processing before any attribute work, as a business-logic
        // error.
        if (saleInfo == null)
        {
            throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.DocumentNotFoundError);
        }

        // The definition lookup uses the alternative ZS type code in place of DOCUMENT_ZS. The
        // value write below still passes the original saleInfo.Type.
        var saleType = saleInfo.Type == Infrastructure.Enum.XlEntityTypeEnum.DOCUMENT_ZS
            ? Infrastructure.Enum.XlEntityTypeEnum.DOCUMENT_ZS_ALTERNATIVE_TYPE
            : saleInfo.Type;
        var parcelTrackingNumberAttributeIdDefinition = _xlAttributeService.GetAttributeDefinitionId(
            xlProcessImportedParcelsSettings.ConnectionString,
            xlProcessImportedParcelsSettings.WmsParcelTrackingNumbersText, saleType);
        // A result of zero is treated as no definition existing for this name and type.
        if (parcelTrackingNumberAttributeIdDefinition == 0)
        {
            throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.AttributeDefinitionNotFoundForType);
        }

        var operationResult = await _xlAttributeService.SetAttributeListValueOnDocument(
            xlProcessImportedParcelsSettings.ConnectionString, (int)saleInfo.Type,
            xlProcessImportedParcelsSettings.DocumentId, saleInfo.CompanyId,
            parcelTrackingNumberAttributeIdDefinition, xlProcessImportedParcelsSettings.ParcelTrackingNumbers);
        // A failed write is rethrown as a plain Exception carrying the service message, unlike the
        // business-logic exceptions above.
        if (!operationResult.Success)
        {
            throw new Exception(operationResult.Message);
        }

        // True is the only value returned; every failure path throws instead.
        return true;
    }
}
