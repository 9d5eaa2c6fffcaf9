/*
 * Asks the user, in a yes/no dialog with localised text, to accept legal documents. Yes yields an
 * empty list of ids, and No leaves the result null. The username, password and document list
 * arguments do not affect the dialog or the result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.Services;
using EasyStorage.Web.Client.Api.Mobile.Modules.Account.Account.LoginView;

namespace EasyStorage.Mobile.Android.Modules.Account.Account.LoginView.Services
{
    public class UserLoginNotificationService : IUserLoginNotificationService
    {
        private readonly IDialogService _dialogService;
        private readonly ILocalizationService _localizationService;

        public UserLoginNotificationService(IDialogService dialogService, ILocalizationService localizationService)
        {
            _dialogService = dialogService;
            _localizationService = localizationService;
        }

        public async Task<List<Guid>?> ShowAcceptLegalDocumentsDialog(string username, string password, List<LegalDocument> legalDocuments)
        {
            // Stays null unless the Yes action runs, so null tells the caller the documents were
            // not accepted.
            List<Guid>? acceptedLegalDocumentIds = null;

            using (var dialog = await _dialogService.CreateDialogWithTextYesNo("AcceptLegalDocumentsDialog",
                       text: _localizationService.GetString("login_accept_legal_documents_info"),
                       actionYes: _ =>
                       {
                           // The list is created empty; no document ids are added to it.
                           acceptedLegalDocumentIds = new List<Guid>();
                           return Task.CompletedTask;
                       },
                       actionNo: _ => Task.CompletedTask))
            {
                // Awaits the task returned by Show and then the task it yields, so the result is
                // read only after both complete; the using block then disposes the dialog.
                await await dialog.Show();
            }

            return acceptedLegalDocumentIds;
        }
    }
}
