/*
 * Writes an external warehouse system's state back onto a Navireo sale document as three own
 * fields: the WMS action, the WMS state and the WMS document number. All lookups run first against
 * the database through the connection string: the document's own-field object type, the three
 * own-field names for that type and the dictionary value for 'in WMS'. Any missing one throws its
 * own exception before Navireo is started. Only then is a Navireo session opened inside an
 * StaThreadRunner, where the document is loaded, the three fields are set and the document is
 * closed, with its COM objects released in a finally block.
 */
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Infrastructure.Threading;
using EasyStorage.Common.Modules.Sale.Sale;
using EasyStorage.Integration.Common.Shared.Consts;
using EasyStorage.Integration.Desktop.Worker.Common.Infrastructure;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.Navireo;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.NavireoSfera;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.ES.Services;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Parameter.OwnField.Db;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Sale.Sale.Services.Db;
using SaleResources = EasyStorage.Common.Modules.Sale.Sale.Resources.SaleState;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Sale.Sale.Services.Update;

public class UpdateSaleStateService
{
    private readonly INavireoOwnFieldDbService _navireoOwnFieldDbService;
    private readonly INavireoESActionDictionaryService _navireoESActionDictionaryService;
    private readonly SaleDbService _saleDbService;
    private readonly NavireoSferaApplicationServiceFactory _navireoSferaApplicationServiceFactory;

    public UpdateSaleStateService(
        INavireoOwnFieldDbService navireoOwnFieldDbService,
        INavireoESActionDictionaryService navireoESActionDictionaryService,
        SaleDbService saleDbService,
        NavireoSferaApplicationServiceFactory navireoSferaApplicationServiceFactory)
    {
        _navireoOwnFieldDbService = navireoOwnFieldDbService;
        _navireoESActionDictionaryService = navireoESActionDictionaryService;
        _saleDbService = saleDbService;
        _navireoSferaApplicationServiceFactory = navireoSferaApplicationServiceFactory;
    }

    /// <summary>
    /// Every check that can fail on configuration comes before the Navireo session, so a missing
    /// field never costs an application start. settings supplies the connection string, the
    /// operator credentials, the document id, the three field labels and the state and number to
    /// write.
    /// </summary>
    public Task<bool> UpdateState(NavireoUpdateSaleStateSettings settings)
    {
        // Getting own field object type
        var ownFieldObjectType = _saleDbService.GetDocumentOwnFieldType(settings.ConnectionString, settings.SaleDocumentId);

        // Checking if fields exist
        var wmsActionOwnFieldName = _navireoOwnFieldDbService.GetOwnFiledTypeName(settings.ConnectionString, ownFieldObjectType, settings.WmsActionText);

        // A null or empty name means that no own field with the WmsActionText label is defined for
        // this document's own-field type.
        if (string.IsNullOrEmpty(wmsActionOwnFieldName))
        {
            throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
        }

        // Getting 'in wms' value of action field from navireo
        int wmsActionOwnFieldInWmsValueName = _navireoESActionDictionaryService.GetWmsActionValue(settings.ConnectionString, ImportConsts.GetInWmsTextDefault());

        // The dictionary service returns 0 when no 'in WMS' value is found, so 0 is treated as
        // missing. This id is the value the action field is later set to.
        if (wmsActionOwnFieldInWmsValueName == 0)
        {
            throw new ExternalIntegrationWmsActionFieldInWmsValueDoesNotExistException();
        }

        var wmsNumberOwnFieldName = _navireoOwnFieldDbService.GetOwnFiledTypeName(settings.ConnectionString, ownFieldObjectType, settings.WmsNumberText);

        if (string.IsNullOrEmpty(wmsNumberOwnFieldName))
        {
            throw new ExternalIntegrationWmsNumberFieldDoesNotExistException();
        }

        var wmsStateOwnFieldName = _navireoOwnFieldDbService.GetOwnFiledTypeName(settings.ConnectionString, ownFieldObjectType, settings.WmsStateText);

        if (string.IsNullOrEmpty(wmsStateOwnFieldName))
        {
            throw new ExternalIntegrationWmsStateFieldDoesNotExistException();
        }

        // The Navireo COM calls are made in a delegate handed to StaThreadRunner. The ids and
        // names checked above are captured by the closure, so the delegate does no further
        // lookups.
        StaThreadRunner staThreadRunner = new(() =>
        {
            var app = _navireoSferaApplicationServiceFactory.GetInstance(settings.ConnectionString, settings.OperatorLogin,
                settings.OperatorPassword);
            app.DoAction(navireoApp =>
            {
                InsERT.SuDokumentyManager? sudokManager = null;
                InsERT.SuDokument? suDocument = null;

                try
                {
                    sudokManager = navireoApp.SuDokumentyManager;
                    suDocument = (InsERT.SuDokument?)sudokManager.WczytajDokument(settings.SaleDocumentId);

                    // The cast with ? yields null when nothing is loaded, and that becomes a
                    // not-found exception carrying the document id. The finally block still
                    // releases the manager.
                    if (suDocument is null)
                    {
                        throw new ExternalIntegrationDocumentNotFoundException(settings.SaleDocumentId);
                    }

                    // Ustawienie pola wlasnego na WZ - 'In WMS'
                    navireoApp.UstawPoleWlasne(suDocument, settings.WmsActionText, wmsActionOwnFieldInWmsValueName);

                    // Ustawienie pola wlasnego status w WMS
                    navireoApp.UstawPoleWlasne(suDocument, settings.WmsStateText,
                        SaleResources.ResourceManager.GetLocalizedString(settings.EsSaleState));

                    // Ustawienie pola wlasnego 'numer dokumentu esWMS'
                    navireoApp.UstawPoleWlasne(suDocument, settings.WmsNumberText, settings.EsSaleNumber);

                    // Zamknij is reached only after all three fields were set. An exception from
                    // any UstawPoleWlasne skips it and goes straight to the finally block.
                    suDocument.Zamknij();
                }
                finally
                {
                    // The document is released before the manager it came from. Both are
                    // null-checked because either may never have been assigned when an exception
                    // is thrown early.
                    suDocument?.ReleaseComObject();
                    sudokManager?.ReleaseComObject();
                }
            }, $"Update sale state to {settings.EsSaleState} for documentId {settings.SaleDocumentId}, ES number {settings.EsSaleNumber}");
        });

        staThreadRunner.Run();

        // The method is not async, so the validation exceptions above are thrown directly to the
        // caller rather than through a faulted task. true is returned as an already completed task
        // once Run returns.
        return Task.FromResult(true);
    }
}
