/*
 * Writes the warehouse's state for one purchase-side document back into the ERP. UpdateState maps
 * the document reference type to a custom-field object kind. It checks that the WMS action, number
 * and state fields exist for that kind, and looks up the dictionary id of the default "in WMS"
 * action value. Each missing piece throws its own exception. Only when every check passes does it
 * open an ERP session with the operator's login and set the three fields on the loaded document.
 */
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;
using EasyStorage.Integration.Common.Shared.Consts;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Modules.Purchase.Purchase;
using PurchaseStateResources = EasyStorage.Common.Modules.Purchase.Purchase.Resources.PurchaseState;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Integration.Desktop.Worker.Common.Infrastructure;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.Navireo;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.ES.Services;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Parameter.OwnField.Db;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.NavireoSfera;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Purchase.Purchase.Services.Update;

public class UpdatePurchaseStateService
{
    private readonly INavireoOwnFieldDbService _navireoOwnFieldDbService;
    private readonly INavireoESActionDictionaryService _navireoESActionDictionaryService;
    private readonly NavireoSferaApplicationServiceFactory _navireoSferaApplicationServiceFactory;
    private readonly ILoggerService<ComScope> _loggerService;

    public UpdatePurchaseStateService(
        INavireoOwnFieldDbService navireoOwnFieldDbService,
        INavireoESActionDictionaryService navireoESActionDictionaryService,
        NavireoSferaApplicationServiceFactory navireoSferaApplicationServiceFactory,
        ILoggerService<ComScope> loggerService
    )
    {
        _navireoOwnFieldDbService = navireoOwnFieldDbService;
        _navireoESActionDictionaryService = navireoESActionDictionaryService;
        _navireoSferaApplicationServiceFactory = navireoSferaApplicationServiceFactory;
        _loggerService = loggerService;
    }

    /// <summary>
    /// The shown code never returns false. Its checks fail by throwing, and the ERP work runs
    /// synchronously inside DoAction before the completed task is returned.
    /// </summary>
    public Task<bool> UpdateState(NavireoUpdatePurchaseStateSettings settings)
    {
        var navireoDocumentType = GetNavireoDocumentType(settings.DocumentReferenceType);

        // The resolved column names serve only as existence checks. The values below are written
        // by UstawPoleWlasne using the field texts from settings.
        var wmsActionOwnFieldName = _navireoOwnFieldDbService.GetOwnFiledTypeName(settings.ConnectionString, navireoDocumentType, settings.WmsActionText);

        if (string.IsNullOrEmpty(wmsActionOwnFieldName))
        {
            throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
        }
        
        // The action value comes from the default "in WMS" text in ImportConsts, not from
        // settings. Every call therefore sets the action to that one dictionary entry, and 0 means
        // the entry is missing.
        var wmsActionOwnFieldInWmsValueName = _navireoESActionDictionaryService.GetWmsActionValue(settings.ConnectionString, ImportConsts.GetInWmsTextDefault());

        if (wmsActionOwnFieldInWmsValueName == 0)
        {
            throw new ExternalIntegrationWmsActionFieldInWmsValueDoesNotExistException();
        }

        var wmsNumberOwnFieldName = _navireoOwnFieldDbService.GetOwnFiledTypeName(settings.ConnectionString, navireoDocumentType, settings.WmsNumberText);

        if (string.IsNullOrEmpty(wmsNumberOwnFieldName))
        {
            throw new ExternalIntegrationWmsNumberFieldDoesNotExistException();
        }

        var wmsPurchaseStateOwnFieldName = _navireoOwnFieldDbService.GetOwnFiledTypeName(settings.ConnectionString, navireoDocumentType, settings.WmsStateText);

        if (string.IsNullOrEmpty(wmsPurchaseStateOwnFieldName))
        {
            throw new ExternalIntegrationWmsStateFieldDoesNotExistException();
        }

        _navireoSferaApplicationServiceFactory
            .GetInstance(settings.ConnectionString, settings.OperatorLogin, settings.OperatorPassword)
            .DoAction(
                navireoApp =>
                {
                    // The scope is created inside the callback and disposed when the callback
                    // ends, whether normally or by exception. The manager and the loaded document
                    // pass through Track.
                    using var comScope = new ComScope(_loggerService);

                    var documentManager = comScope.Track(navireoApp.SuDokumentyManager);

                    var document = comScope.Track(documentManager.WczytajDokument(settings.DocumentId));

                    if (document == null)
                    {
                        throw new ExternalIntegrationDocumentNotFoundException(settings.DocumentId);
                    }
                    // The fields are written in order: action, state, then number. If one call
                    // throws, the later calls and Zamknij are skipped.
                    navireoApp.UstawPoleWlasne(document, settings.WmsActionText, wmsActionOwnFieldInWmsValueName);
                    // The state field receives the localized name of EsPurchaseState from the
                    // PurchaseState resources, not its numeric value.
                    navireoApp.UstawPoleWlasne(document, settings.WmsStateText, PurchaseStateResources.ResourceManager.GetLocalizedString<PurchaseState>(settings.EsPurchaseState));
                    navireoApp.UstawPoleWlasne(document, settings.WmsNumberText, settings.EsPurchaseNumber);

                    document.Zamknij();
                },
                $"Update purchase state to {settings.EsPurchaseState} for documentId {settings.DocumentId}, ES number {settings.EsPurchaseNumber}"
            );

        return Task.FromResult(true);
    }

    /// <summary>
    /// Matching is exact and case-sensitive, and any other value, including null, falls to PZ. For
    /// example, "mm" gives MM, while "MM" or "zk" gives PZ.
    /// </summary>
    private NavireoOwnFiledObjectType GetNavireoDocumentType(string documentReferenceType)
    {
        return documentReferenceType switch
        {
            "pw" => NavireoOwnFiledObjectType.PW,
            "mm" => NavireoOwnFiledObjectType.MM,
            "zd" => NavireoOwnFiledObjectType.ZD,
            _ => NavireoOwnFiledObjectType.PZ
        };
    }
}
