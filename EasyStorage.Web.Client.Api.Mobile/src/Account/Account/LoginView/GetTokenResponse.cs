/*
 * The login answer: an access token plus the legal documents the user has not accepted.
 */
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Account.Account.LoginView
{
    public class GetTokenResponse
    {
        public string AccessToken { get; set; }
        public List<LegalDocument> NotAcceptedLegalDocuments { get; set; }
    }
}
