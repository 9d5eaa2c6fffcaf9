/*
 * Declares a dialog that asks the user to accept legal documents. The task yields a nullable list
 * of document ids.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EasyStorage.Web.Client.Api.Mobile.Modules.Account.Account.LoginView;

namespace EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.Services;

public interface IUserLoginNotificationService
{
    Task<List<Guid>?> ShowAcceptLegalDocumentsDialog(string username, string password, List<LegalDocument> legalDocuments);
}
