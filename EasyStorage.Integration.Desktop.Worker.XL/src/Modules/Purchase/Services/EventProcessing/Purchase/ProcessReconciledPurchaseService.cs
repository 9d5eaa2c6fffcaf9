/*
 * Closes one document through the XL API once the database confirms that the document exists and
 * is flagged as in buffer. CloseDocument reads the header through IPurchaseDbService, checks it,
 * and builds an XLApplicationInstance from the settings. Inside DoAction it passes the header's
 * Type, CompanyId, Id and GIDLp to the open call for the reference type, then closes the handle
 * that call returns. "Mmp" uses XLOtworzDokument and XLZamknijDokument, "Pm" uses the Mag
 * variants, and any other value throws.
 */
using System;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Services.Db;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.XL;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.XL;
using CDN = cdn_api.cdn_api;
using CDNEX = cdn_api;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Services.EventProcessing.Purchase
{
    public class ProcessReconciledPurchaseService
    {
        readonly IPurchaseDbService _purchaseDbService;

        public ProcessReconciledPurchaseService(IPurchaseDbService purchaseDbService)
        {
            _purchaseDbService = purchaseDbService;
        }

        /// <summary>
        /// The database checks run before any XL instance is created, so a missing row, or a row
        /// not in buffer, fails with a business-logic error code instead of an API error.
        /// </summary>
        public async Task<bool> CloseDocument(XLProcessReconciledPurchaseSettings settings)
        {
            var documentInfo = await _purchaseDbService.
                GetDocumentInfo(settings.ConnectionString, settings.DocumentId, settings.DocumentReferenceType);

            if (documentInfo == null)
                throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.XL_IncorrectDocumentId);

            if (!documentInfo.DocumentInBuffer)
                throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.XL_DocumentIdIsNotInBuffor);

            var xlInstance = new XLApplicationInstance(settings.ConnectionString,
                                                        settings.OperatorLogin,
                                                        settings.OperatorPassword,
                                                        settings.XLCompanyName,
                                                        settings.XlLicenseKeyServer);

            var result = false;

            // The lambda receives the session value from DoAction, and the switch is evaluated
            // only there. An unknown DocumentReferenceType is therefore rejected after the header
            // query has already run against the TrN_ columns.
            xlInstance.DoAction(optimaSession =>
            {
                switch (settings.DocumentReferenceType)
                {
                    case "Mmp":
                        CloseMMPDocument(optimaSession, documentInfo);
                        break;

                    case "Pm":
                        ClosePmDocument(optimaSession, documentInfo);
                        break;

                    default:
                        throw new Exception($"Incorrect DocumentReferenceType : {settings.DocumentReferenceType}");
                }
            });

            return result;
        }

        /// <summary>
        /// Opens the document with the Mag variant of the API, which writes a handle into
        /// documentHandle, then closes that same handle. Both calls report success as 0; any other
        /// code becomes an exception whose text comes from TryGetError.
        /// </summary>
        private void ClosePmDocument(int optimaSession, Models.PurchaseInfoModel documentInfo)
        {
            // The header fields come straight from the row read by GetDocumentInfo. Wersja is set
            // to 20220, the same number as the struct's suffix.
            var openProperties = new CDNEX.XLOtwarcieMagNagInfo_20220
            {
                GIDTyp = (int)documentInfo.Type,
                GIDFirma = documentInfo.CompanyId,
                GIDNumer = documentInfo.Id,
                GIDLp = documentInfo.GIDLp,
                Wersja = 20220
            };

            var documentHandle = 0;

            var errorOpen = CDN.XLOtworzDokumentMag(optimaSession, ref documentHandle, openProperties);

            if (errorOpen != 0)
                throw new Exception(
                    $"Document cannot be open wit result {errorOpen}: {XLApplicationInstance.TryGetError(errorOpen, nameof(CDN.XLOtworzDokumentMag))}");

            var closeProperties = new CDNEX.XLZamkniecieDokumentuMagInfo_20220
            {
                Tryb = 0,
                Wersja = 20220
            };

            // The close runs only after a successful open, because it needs the handle that the
            // open filled in.
            var error = CDN.XLZamknijDokumentMag(documentHandle, closeProperties);
            if (error != 0)
                throw new Exception($"Document cannot be closed - {XLApplicationInstance.TryGetError(error, nameof(CDN.XLZamknijDokumentMag))}");
        }

        /// <summary>
        /// Follows the same open-then-close sequence as ClosePmDocument, but with XLOtworzDokument,
        /// XLZamknijDokument and their non-Mag info structs. It serves "Mmp", whose header
        /// GetDocumentInfo reads from TraNag.
        /// </summary>
        private void CloseMMPDocument(int optimaSession, Models.PurchaseInfoModel documentInfo)
        {
            var openProperties = new CDNEX.XLOtwarcieNagInfo_20220
            {
                GIDTyp = (int)documentInfo.Type,
                GIDFirma = documentInfo.CompanyId,
                GIDNumer = documentInfo.Id,
                GIDLp = documentInfo.GIDLp,
                Wersja = 20220
            };

            var documentHandle = 0;

            var errorOpen = CDN.XLOtworzDokument(optimaSession, ref documentHandle, openProperties);

            if (errorOpen != 0)
                throw new Exception(
                    $"Document cannot be open wit result {errorOpen}: {XLApplicationInstance.TryGetError(errorOpen, nameof(CDN.XLOtworzDokument))}");

            var closeProperties = new CDNEX.XLZamkniecieDokumentuInfo_20220
            {
                Tryb = 0,
                Wersja = 20220
            };

            var error = CDN.XLZamknijDokument(documentHandle, closeProperties);
            if (error != 0)
                throw new Exception($"Document cannot be closed - {XLApplicationInstance.TryGetError(error, nameof(CDN.XLZamknijDokument))}");
        }
    }
}
