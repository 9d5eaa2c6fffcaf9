/*
 * Keeps one session-state object that holds the user, the shared data from the server, the control
 * zone settings and the last interaction time, and exposes views over it. The setters write into
 * that object. Storing shared data also publishes a messenger notification so subscribers can
 * react. GetSerializedState and RestoreState save and rebuild the whole object as JSON, together
 * with the properties of the global logger scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EasyStorage.Common.Infrastructure.Json;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Models.Shared;
using EasyStorage.Web.Client.Api.Mobile.Modules.Shared.Shared;

namespace EasyStorage.Mobile.Core.Infrastructure.GlobalState
{
    public class GlobalStateService : IGlobalStateService
    {
        /// <summary>
        /// Not readonly, because RestoreState replaces the whole object. Every property below reads
        /// the current instance.
        /// </summary>
        private GlobalStateSessionData _globalStateSessionData;
        
        private readonly DefaultJsonService _jsonService;
        
        public AuthorizationTokenModel UserData => _globalStateSessionData.UserData;
        
        public bool IsDataFromServerInitialized => _globalStateSessionData.SharedDataFromServer is not null;
        
        /// <summary>
        /// Dereferences the shared data without a null check, so it is read only after
        /// SetSharedDataFromServer has run.
        /// </summary>
        public int? CheckUpdateEveryNumberOfSeconds => _globalStateSessionData.SharedDataFromServer.AppUpdate?.CheckUpdateEveryNumberOfSeconds;

        public string? WebAdminUrl => _globalStateSessionData.SharedDataFromServer?.WebAdminUrl;

        public string? WebAppCurrentEnvironmentName => _globalStateSessionData.SharedDataFromServer?.WebAppCurentEnvironmentName;

        /// <summary>
        /// Each read builds a new list from the stored response, so changes to the returned list
        /// are not kept.
        /// </summary>
        public List<WarehouseModel>? ServerSideWarehouses => GetServerSideWarehouses();

        public List<ZoneModel>? ServerSideZones => GetServerSideZones();
        
        public List<SaleTypeModel>? ServerSideSaleTypes => GetServerSideSaleTypes();

        /// <summary>
        /// Recomputed on every read as the stored server UTC time minus the current device UTC
        /// time, and needs shared data to be set. A server time of 10:00:30 read when the device
        /// shows 10:00:00 gives +30 s.
        /// </summary>
        public TimeSpan ServerDateTimeOffset => _globalStateSessionData.SharedDataFromServer.ServerUtcDateTime - DateTime.UtcNow;
        
        public GetSharedDataResponse.TenantSettingsMobileViewModel? ServerSideTenantSettings => _globalStateSessionData.SharedDataFromServer?.TenantSettings;
        
        public GetSharedDataResponse.TenantModel? ServerSideTenant => _globalStateSessionData.SharedDataFromServer?.Tenant;
        
        public List<GetSharedDataResponse.OwnerModel>? ServerSideOwners => _globalStateSessionData.SharedDataFromServer?.Owners;
        
        /// <summary>
        /// When no settings are stored, each read returns a fresh default instance that is not
        /// saved back.
        /// </summary>
        public GetSharedDataResponse.TenantSettingsMobileViewModel.ControlSettingsModel.ControlZoneSettingsModel CurrentUserControlZoneSettings => _globalStateSessionData.CurrentUserControlZoneSettings ?? new();
        
        public DateTime? LastUserInteractionDate => _globalStateSessionData.LastUserInteractionDate;
        
        public ILoggerContextGlobalScopeProvider LoggerContextGlobalScopeProvider { get; private set; }

        public GlobalStateService(DefaultJsonService jsonService)
        {
            _globalStateSessionData = new ();
            _jsonService = jsonService;
            
            LoggerContextGlobalScopeProvider = new LoggerContextGlobalScopeProvider();
        }

        public List<WarehouseModel>? GetServerSideWarehouses()
        {
            var sharedDataResponse = _globalStateSessionData.SharedDataFromServer;
            // Null shared data gives null. Otherwise each server warehouse is projected to a
            // WarehouseModel with its id and name.
            return sharedDataResponse?.Warehouses
                .Select(z => new WarehouseModel { Id = z.Id, Name = z.Name }).ToList();
        }

        public List<ZoneModel>? GetServerSideZones()
        {
            var sharedDataResponse = _globalStateSessionData.SharedDataFromServer;
            return sharedDataResponse?.Zones
                .Select(z => new ZoneModel { Id = z.Id, Name = z.Name, ZoneTypeId = z.ZoneTypeId, StorageTypeInZoneId = z.StorageTypeInZoneId }).ToList();
        }
        
        public List<SaleTypeModel>? GetServerSideSaleTypes()
        {
            var sharedDataResponse = _globalStateSessionData.SharedDataFromServer;
            return sharedDataResponse?.SaleTypes
                .Select(z => new SaleTypeModel { Id = z.Id, Name = z.Name, IconBase64SvgName = z.IconBase64SvgName }).ToList();
        }

        public void SetSharedDataFromServer(GetSharedDataResponse sharedDataFromServer)
        {
            _globalStateSessionData.SharedDataFromServer = sharedDataFromServer;
            // Published after the data is stored, so subscribers that read this service through
            // the message's sender see the new values.
            ServiceLocator.ServiceLocator.Messenger.Publish(new SharedDataFromServerSetMessage(this));
        }

        public void SetLoggedInUserData(AuthorizationTokenModel userData)
        {
            _globalStateSessionData.UserData = userData;
        }

        public void SetCurrentUserControlZoneSettings(GetSharedDataResponse.TenantSettingsMobileViewModel.ControlSettingsModel.ControlZoneSettingsModel controlZoneSettingsModel)
        {
            _globalStateSessionData.CurrentUserControlZoneSettings = controlZoneSettingsModel;
        }

        public void SetLastUserInteractionDate(DateTime lastUserInteractionDate)
        {
            _globalStateSessionData.LastUserInteractionDate = lastUserInteractionDate;
        }

        public string GetSerializedState()
        {
            // Copies the logger scope properties into the session object first, because the
            // provider is not serialised itself and would otherwise be lost on restore.
            _globalStateSessionData.LoggerContextGlobalScopeProviderProperties = LoggerContextGlobalScopeProvider.GetAllProperties();
            return _jsonService.Serialize(_globalStateSessionData);
        }

        public void RestoreState(string serializedState)
        {
            // A blank string leaves the current state untouched.
            if (string.IsNullOrWhiteSpace(serializedState))
            {
                return;
            }
            
            _globalStateSessionData = _jsonService.Deserialize<GlobalStateSessionData>(serializedState);

            // A fresh provider replaces the old one, and the saved properties are then replayed
            // into it one by one.
            LoggerContextGlobalScopeProvider = new LoggerContextGlobalScopeProvider();

            if (_globalStateSessionData?.LoggerContextGlobalScopeProviderProperties != null)
            {
                foreach (var property in _globalStateSessionData.LoggerContextGlobalScopeProviderProperties)
                {
                    LoggerContextGlobalScopeProvider.SetProperty(property);
                }
            }
        }
    }
}
