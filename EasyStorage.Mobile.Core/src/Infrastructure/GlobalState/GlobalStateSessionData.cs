/*
 * Serialisable container for everything GlobalStateService keeps across a session. It is the
 * object that is written to and read back from JSON.
 */
using System;
using System.Collections.Generic;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Web.Client.Api.Mobile.Modules.Shared.Shared;

namespace EasyStorage.Mobile.Core.Infrastructure.GlobalState
{
    public class GlobalStateSessionData
    {
        private AuthorizationTokenModel _user = new();
        
        public List<LoggerContextProperty>? LoggerContextGlobalScopeProviderProperties { get; set; }
        
        public AuthorizationTokenModel UserData
        {
            get => _user;
            // Assigning null stores an empty model instead, so user checks such as IsValid can run
            // without a null test.
            set => _user = value ?? new AuthorizationTokenModel();
        }

        public GetSharedDataResponse? SharedDataFromServer {get; set; }

        public GetSharedDataResponse.TenantSettingsMobileViewModel.ControlSettingsModel.ControlZoneSettingsModel? CurrentUserControlZoneSettings { get; set; }
        
        public DateTime? LastUserInteractionDate { get; set; }
    }
}
