/*
 * Writes WMS status back onto a Navireo purchase-side document through the COM API. UpdateState
 * first maps the reference type to a document kind. It then checks in the database that the WMS
 * action, number and state own fields exist for that kind, and that the dictionary holds a nonzero
 * value for the default in-WMS text, throwing a separate exception for each gap. Only after every
 * check passes does it log in as the operator, load the document by id, write the three fields and
 * call Zamknij, releasing both COM objects in a finally block.
 */
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Infrastructure.Threading;
using EasyStorage.Common.Modules.Purchase.Purchase;
using EasyStorage.Integration.Desktop.Worker.Common.Infrastructure;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.Navireo;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.NavireoSfera;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.ES.Services;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Parameter.OwnField.Db;
using EasyStorage.Integration.Common.Shared.Consts;
using PurchaseStateResources = EasyStorage.Common.Modules.Purchase.Purchase.Resources.PurchaseState;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Purchase.Purchase.Services.Update
{
    public class UpdatePurchaseStateService
    {
        private readonly INavireoOwnFieldDbService _navireoOwnFieldDbService;
        private readonly INavireoESActionDictionaryService _navireoESActionDictionaryService;

        public UpdatePurchaseStateService(
            INavireoOwnFieldDbService navireoOwnFieldDbService,
            INavireoESActionDictionaryService navireoESActionDictionaryService
        )
        {
            _navireoOwnFieldDbService = navireoOwnFieldDbService;
            _navireoESActionDictionaryService = navireoESActionDictionaryService;
        }

        /// <summary>
        /// Always completes with true, because every failure path in this method throws instead of
        /// returning false. The work runs synchronously, so the returned task is already complete.
        /// </summary>
        public Task<bool> UpdateState(NavireoUpdatePurchaseStateSettings settings)
        {
            // Resolved first because each own-field lookup below is scoped to this kind. An
            // unrecognised reference type becomes PZ without any error.
            var documentType = GetNavireoDocumentType(settings.DocumentReferenceType);

            // if wms action field doesn't exist, terminate processing
            var wmsActionOwnFieldName = _navireoOwnFieldDbService.GetOwnFiledTypeName(
                settings.ConnectionString,
                documentType,
                settings.WmsActionText
            );

            if (string.IsNullOrEmpty(wmsActionOwnFieldName))
            {
                throw new ExternalIntegrationWmsActionFieldDoesNotExistException();
            }

            var wmsActionOwnFieldInWmsValueName = _navireoESActionDictionaryService.GetWmsActionValue(
                settings.ConnectionString,
                ImportConsts.GetInWmsTextDefault()
            );

            // Zero is the lookup's not-found result. The id found here is the value later written
            // into the action field.
            if (wmsActionOwnFieldInWmsValueName == 0)
            {
                throw new ExternalIntegrationWmsActionFieldInWmsValueDoesNotExistException();
            }

            // if WMS number field doesn't exist, terminate processing
            var wmsNumberOwnFieldName = _navireoOwnFieldDbService.GetOwnFiledTypeName(
                settings.ConnectionString,
                documentType,
                settings.WmsNumberText
            );

            if (string.IsNullOrEmpty(wmsNumberOwnFieldName))
            {
                throw new ExternalIntegrationWmsNumberFieldDoesNotExistException();
            }

            var wmsStateOwnFieldName = _navireoOwnFieldDbService.GetOwnFiledTypeName(
                settings.ConnectionString,
                documentType,
                settings.WmsStateText
            );

            if (string.IsNullOrEmpty(wmsStateOwnFieldName))
            {
                throw new ExternalIntegrationWmsStateFieldDoesNotExistException();
            }

            // All database checks run before this point, so a misconfigured database fails without
            // opening an operator session.
            new StaThreadRunner(() =>
            {
                var application = new NavireoSferaApplication(
                    settings.ConnectionString,
                    settings.OperatorLogin,
                    settings.OperatorPassword
                );

                application.DoAction(navireoApp =>
                {
                    var documentManager = default(InsERT.SuDokumentyManager);
                    var document = default(InsERT.SuDokument);

                    try
                    {
                        documentManager = navireoApp.SuDokumentyManager;
                        document = documentManager.WczytajDokument(settings.DocumentId);

                        // WczytajDokument can return null for an unknown id, so the missing
                        // document is reported with its id rather than failing on the first field
                        // write.
                        if (document == null)
                        {
                            throw new ExternalIntegrationDocumentNotFoundException(settings.DocumentId);
                        }

                        navireoApp.UstawPoleWlasne(
                            document,
                            settings.WmsActionText,
                            wmsActionOwnFieldInWmsValueName
                        );

                        // The state field receives the localized text of EsPurchaseState, not its
                        // numeric value.
                        navireoApp.UstawPoleWlasne(
                            document,
                            settings.WmsStateText,
                            PurchaseStateResources.ResourceManager.GetLocalizedString<PurchaseState>(settings.EsPurchaseState)
                        );

                        navireoApp.UstawPoleWlasne(
                            document,
                            settings.WmsNumberText,
                            settings.EsPurchaseNumber
                        );

                        // Zamknij runs only after all three writes succeed. If any write throws,
                        // it is skipped, and the finally block still releases the COM objects.
                        document.Zamknij();
                    }
                    finally
                    {
                        // Runs even when loading or writing throws. The document is released
                        // before the manager that produced it.
                        document.ReleaseComObject();
                        documentManager.ReleaseComObject();
                    }
                });
            }).Run();

            return Task.FromResult(true);
        }

        private NavireoOwnFiledObjectType GetNavireoDocumentType(string documentReferenceType)
        {
            // Matches are exact and case-sensitive. For example, "zd" gives ZD, while "ZD", "pz",
            // an empty string or null all fall through to PZ.
            if (documentReferenceType == "pw")
                return NavireoOwnFiledObjectType.PW;
            if (documentReferenceType == "mm")
                return NavireoOwnFiledObjectType.MM;
            if (documentReferenceType == "zd")
                return NavireoOwnFiledObjectType.ZD;

            return NavireoOwnFiledObjectType.PZ;
        }
    }
}
