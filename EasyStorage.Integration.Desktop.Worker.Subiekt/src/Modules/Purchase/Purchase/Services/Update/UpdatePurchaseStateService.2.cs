/*
 * Updates a purchase document in Subiekt with its WMS state. It reads the document's type and uses
 * it to check that the action, number and state custom fields exist for that type. It also looks
 * up the dictionary value for the default "in WMS" action text. If any of these is missing, it
 * throws a dedicated exception before any Sfera session is opened. Only then, on an STA thread, it
 * loads the document, writes the three field values and closes the document.
 */
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Infrastructure.Threading;
using EasyStorage.Common.Modules.Purchase.Purchase;
using EasyStorage.Integration.Common.Shared.Consts;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.Subiekt;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.SubiektSfera;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.ES.Services;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Parameter.OwnField;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Purchase.Purchase.Services.Db;
using Resources = EasyStorage.Common.Modules.Purchase.Purchase.Resources;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Purchase.Purchase.Services.Update;

public class UpdatePurchaseStateService
{
    private readonly ISubiektOwnFieldDbService _subiektOwnFieldDbService;
    private readonly ISubiektESActionDictionaryService _subiektESActionDictionaryService;
    private readonly SubiektSferaApplicationServiceFactory _subiektSferaApplicationServiceFactory;
    private readonly PurchaseDbService _purchaseDbService;

    public UpdatePurchaseStateService(ISubiektOwnFieldDbService subiektOwnFieldDbService,
        ISubiektESActionDictionaryService subiektESActionDictionaryService, SubiektSferaApplicationServiceFactory subiektSferaApplicationServiceFactory,
        PurchaseDbService purchaseDbService
    )
    {
        _subiektOwnFieldDbService = subiektOwnFieldDbService;
        _subiektESActionDictionaryService = subiektESActionDictionaryService;
        _subiektSferaApplicationServiceFactory = subiektSferaApplicationServiceFactory;
        _purchaseDbService = purchaseDbService;
    }

    public Task<bool> UpdateState(SubiektUpdatePurchaseStateSettings settings)
    {
        // Custom field definitions depend on the document type, so all three lookups below are
        // made for this type.
        var documentType = _purchaseDbService.GetDocumentType(settings.ConnectionString, settings.DocumentId);
        var wmsActionOwnFieldName = _subiektOwnFieldDbService.GetOwnFiledTypeName(settings.ConnectionString, documentType, settings.WmsActionText);

        if (string.IsNullOrEmpty(wmsActionOwnFieldName))
        {
            throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
        }

        // The default "in WMS" text is resolved to a dictionary value. This value, not the text,
        // is what gets written into the action field.
        var wmsActionOwnFieldInWmsValueName = _subiektESActionDictionaryService.GetWmsActionValue(settings.ConnectionString, ImportConsts.GetInWmsTextDefault());

        // default(int) is 0, so a lookup that returns 0 is treated as the value not existing.
        if (wmsActionOwnFieldInWmsValueName == default(int))
        {
            throw new ExternalIntegrationWmsActionFieldInWmsValueDoesNotExistException();
        }

        var wmsNumberOwnFieldName = _subiektOwnFieldDbService.GetOwnFiledTypeName(settings.ConnectionString, documentType, settings.WmsNumberText);

        if (string.IsNullOrEmpty(wmsNumberOwnFieldName))
        {
            throw new ExternalIntegrationWmsNumberFieldDoesNotExistException();
        }

        var stateOwnFieldName = _subiektOwnFieldDbService.GetOwnFiledTypeName(settings.ConnectionString, documentType, settings.WmsStateText);

        if (string.IsNullOrEmpty(stateOwnFieldName))
        {
            throw new ExternalIntegrationWmsStateFieldDoesNotExistException();
        }

        // The Sfera calls run inside an STA thread runner, built only after every field and value
        // check has passed.
        var thread = new StaThreadRunner(() =>
        {
            _subiektSferaApplicationServiceFactory.GetInstance(settings.ConnectionString, settings.OperatorLogin,
                    settings.OperatorPassword)
                .DoAction(subiektApp =>
                {
                    // The document is loaded by its id, and all three fields are set on that same
                    // loaded object before it is closed.
                    var purchase = subiektApp.SuDokumentyManager.WczytajDokument(settings.DocumentId);

                    subiektApp.UstawPoleWlasne(purchase, settings.WmsActionText, wmsActionOwnFieldInWmsValueName);
                    subiektApp.UstawPoleWlasne(purchase, settings.WmsNumberText, settings.EsPurchaseNumber);
                    // The state enum is written as its localized resource text, not as a number.
                    subiektApp.UstawPoleWlasne(purchase, settings.WmsStateText,
                        Resources.PurchaseState.ResourceManager.GetLocalizedString<PurchaseState>(settings
                            .EsPurchaseState));
                    purchase.Zamknij();
                }
                );
        });

        thread.Run();

        // The result is always true; a missing field or dictionary value is reported by the
        // exceptions thrown above.
        return Task.FromResult(true);
    }
}
