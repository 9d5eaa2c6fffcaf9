/*
 * Writes a sale's EasyStorage status back onto a Subiekt document. UpdateState first checks,
 * through the database services, that the document's type has the WMS action, number and state own
 * fields and that the action dictionary holds the "in WMS" value. It throws a separate business
 * exception for each missing piece before anything is opened in Subiekt. Only then does it log
 * into Sfera with the operator's credentials, load the document, set the three fields and close
 * it.
 */
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Infrastructure.Threading;
using EasyStorage.Common.Modules.Sale.Sale;
using EasyStorage.Integration.Common.Shared.Consts;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.Subiekt;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.SubiektSfera;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.ES.Services;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Parameter.OwnField;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Sale.Sale.Services.Db;
using InsERT;
using System.Threading.Tasks;
using SaleStateResource = EasyStorage.Common.Modules.Sale.Sale.Resources.SaleState;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Sale.Sale.Services.Update;

public class UpdateSaleStateService
{
    private readonly ISubiektOwnFieldDbService _subiektOwnFieldDbService;
    private readonly ISubiektESActionDictionaryService _subiektESActionDictionaryService;
    private readonly SaleDbService _saleDbService;
    private readonly SubiektSferaApplicationServiceFactory _subiektSferaApplicationServiceFactory;

    public UpdateSaleStateService(ISubiektOwnFieldDbService subiektOwnFieldDbService,
        ISubiektESActionDictionaryService subiektESActionDictionaryService,
        SaleDbService saleDbService,
        SubiektSferaApplicationServiceFactory subiektSferaApplicationServiceFactory)
    {
        _subiektOwnFieldDbService = subiektOwnFieldDbService;
        _subiektESActionDictionaryService = subiektESActionDictionaryService;
        _saleDbService = saleDbService;
        _subiektSferaApplicationServiceFactory = subiektSferaApplicationServiceFactory;
    }

    public Task<bool> UpdateState(SubiektUpdateSaleStateSettings settings)
    {
        // The own-field lookups below depend on the document type, so the type is read first from
        // SaleDocumentId.
        var documentType = _saleDbService.GetDocumentType(settings.ConnectionString, settings.SaleDocumentId);
        var wmsActionOwnFieldName = _subiektOwnFieldDbService.GetOwnFiledTypeName(settings.ConnectionString, documentType, settings.WmsActionText);

        if (string.IsNullOrEmpty(wmsActionOwnFieldName))
        {
            throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
        }

        // The dictionary id for the default "in WMS" text is the value stored in the action field,
        // and 0 is taken to mean it was not found.
        int wmsActionOwnFieldInWmsValueName = _subiektESActionDictionaryService.GetWmsActionValue(settings.ConnectionString, ImportConsts.GetInWmsTextDefault());

        if (wmsActionOwnFieldInWmsValueName == 0)
        {
            throw new ExternalIntegrationWmsActionFieldInWmsValueDoesNotExistException();
        }

        var wmsNumberOwnFieldName = _subiektOwnFieldDbService.GetOwnFiledTypeName(settings.ConnectionString, documentType, settings.WmsNumberText);

        if (string.IsNullOrEmpty(wmsNumberOwnFieldName))
        {
            throw new ExternalIntegrationWmsNumberFieldDoesNotExistException();
        }

        var wmsStateOwnFieldName = _subiektOwnFieldDbService.GetOwnFiledTypeName(settings.ConnectionString, documentType, settings.WmsStateText);

        if (string.IsNullOrEmpty(wmsStateOwnFieldName))
        {
            throw new ExternalIntegrationWmsStateFieldDoesNotExistException();
        }

        // The resolved own-field names serve only as existence checks, while the fields below are
        // set by the display texts from the settings.
        var staThreadToSaveStock = new StaThreadRunner(() =>
        {
            var subiektApp = _subiektSferaApplicationServiceFactory.GetInstance(settings.ConnectionString, settings.OperatorLogin, settings.OperatorPassword);
            // DoAction's second argument is a text describing the operation, with the target
            // state, document id and ES number.
            subiektApp.DoAction(subiektApp =>
            {
                var document = subiektApp.SuDokumentyManager.WczytajDokument(settings.SaleDocumentId);

                subiektApp.UstawPoleWlasne(document, settings.WmsActionText, wmsActionOwnFieldInWmsValueName);
                subiektApp.UstawPoleWlasne(document, settings.WmsNumberText, settings.EsSaleNumber);
                // The state is written as the localized SaleState resource text for EsSaleState,
                // not as its numeric value.
                subiektApp.UstawPoleWlasne(document, settings.WmsStateText, SaleStateResource.ResourceManager.GetLocalizedString<SaleState>(settings.EsSaleState));
                document.Zamknij();
            }, $"Update sale state to {settings.EsSaleState} for documentId {settings.SaleDocumentId}, ES number {settings.EsSaleNumber}");
        });

        staThreadToSaveStock.Run();

        // Nothing is awaited, so the result is an already completed task holding true, and the
        // method has no path that returns false.
        return Task.FromResult(true);
    }
}
