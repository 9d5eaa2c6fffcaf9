/*
 * Writes the warehouse action, number and state back to one incoming document. UpdateState first
 * checks through the database services that the document's type has all three own fields and that
 * the "in WMS" dictionary value exists. It throws a specific exception for each one that is
 * missing, and only then opens a Sfera session with the operator's login and password. Inside
 * DoAction it loads the document, sets the three fields and calls Zamknij, with ComScope tracking
 * the COM objects it obtains.
 */
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Common.Modules.Purchase.Purchase.Resources;
using EasyStorage.Integration.Common.Shared.Consts;
using EasyStorage.Integration.Desktop.Worker.Common.Infrastructure;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.Subiekt;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Enums;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.SubiektSfera;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.ES.Services;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Parameter.OwnField;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Purchase.Purchase.Services.Db;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Purchase.Purchase.Services.Update;

public class UpdatePurchaseStateService
(
    ISubiektOwnFieldDbService subiektOwnFieldDbService,
    ISubiektESActionDictionaryService subiektESActionDictionaryService,
    SubiektSferaApplicationServiceFactory subiektSferaApplicationServiceFactory,
    PurchaseDbService purchaseDbService,
    ILoggerService<ComScope> loggerService)
{
    /// <summary>
    /// The resolved column names only prove that the fields exist, because UstawPoleWlasne is given
    /// the field texts from settings. The action value is always the dictionary id of the default
    /// "in WMS" text, never a text taken from settings. All work runs synchronously, the returned
    /// task is always a completed true, and failures surface as exceptions.
    /// </summary>
    public Task<bool> UpdateState(SubiektUpdatePurchaseStateSettings settings)
    {
        var documentType = purchaseDbService.GetDocumentType(settings.ConnectionString,
            settings.DocumentId);

        var wmsActionOwnFieldName = subiektOwnFieldDbService.GetOwnFiledTypeName(
            settings.ConnectionString, documentType,
            settings.WmsActionText);

        if (string.IsNullOrEmpty(wmsActionOwnFieldName))
        {
            throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
        }

        var wmsActionOwnFieldInWmsValueName =
            subiektESActionDictionaryService.GetWmsActionValue(settings.ConnectionString,
                ImportConsts.GetInWmsTextDefault());

        if (wmsActionOwnFieldInWmsValueName == 0)
        {
            throw new ExternalIntegrationWmsActionFieldInWmsValueDoesNotExistException();
        }

        var wmsNumberOwnFieldName = subiektOwnFieldDbService.GetOwnFiledTypeName(
            settings.ConnectionString, documentType,
            settings.WmsNumberText);

        if (string.IsNullOrEmpty(wmsNumberOwnFieldName))
        {
            throw new ExternalIntegrationWmsNumberFieldDoesNotExistException();
        }

        var wmsStateOwnFieldName = subiektOwnFieldDbService.GetOwnFiledTypeName(
            settings.ConnectionString, documentType,
            settings.WmsStateText);

        if (string.IsNullOrEmpty(wmsStateOwnFieldName))
        {
            throw new ExternalIntegrationWmsStateFieldDoesNotExistException();
        }

        subiektSferaApplicationServiceFactory
            .GetInstance(settings.ConnectionString, settings.OperatorLogin, settings.OperatorPassword)
            .DoAction(subiektApp =>
            {
                // Objects passed to Track belong to this scope, which is disposed when the lambda
                // ends, including when a call inside it throws.
                using var scope = new ComScope(loggerService);

                var document = scope.Track(subiektApp.SuDokumentyManager);
                var documentObj = scope.Track(document.WczytajDokument(settings.DocumentId));

                subiektApp.UstawPoleWlasne(documentObj, settings.WmsActionText,
                    wmsActionOwnFieldInWmsValueName);
                subiektApp.UstawPoleWlasne(documentObj, settings.WmsNumberText,
                    settings.EsPurchaseNumber);
                // The state is stored as the localized PurchaseState resource text for
                // settings.EsPurchaseState, not as a number.
                subiektApp.UstawPoleWlasne(documentObj, settings.WmsStateText,
                    PurchaseState.ResourceManager.GetLocalizedString<EasyStorage.Common.Modules.Purchase.Purchase.PurchaseState>(
                        settings.EsPurchaseState));

                documentObj.Zamknij();
            }, $"Update purchase state to {settings.EsPurchaseState} for documentId {settings.DocumentId}, ES number {settings.EsPurchaseNumber}");

        return Task.FromResult(true);
    }
}
