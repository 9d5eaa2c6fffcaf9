/*
 * A login request carrying a user name, a password and a list of legal document ids; its answer is
 * a GetTokenResponse.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Account.Account.LoginView
{
    public class GetTokenRequest : EasyStorageApiRequest<GetTokenResponse>
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public List<Guid> LegalDocumentIds { get; set; }
    }
}
