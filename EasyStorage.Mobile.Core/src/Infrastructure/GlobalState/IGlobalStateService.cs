/*
 * Declares app-wide state: the logged-in user's token data, shared data from the server, the
 * current user's control zone settings and the last interaction time. Each is exposed read-only
 * and changed only through a Set method. GetSerializedState and RestoreState turn the state into a
 * string and back.
 */
using System;
using System.Collections.Generic;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Web.Client.Api.Mobile.Modules.Shared.Shared;
using static EasyStorage.Web.Client.Api.Mobile.Modules.Shared.Shared.GetSharedDataResponse;

namespace EasyStorage.Mobile.Core.Infrastructure.GlobalState;

public interface IGlobalStateService
{
    AuthorizationTokenModel UserData { get; }

    bool IsDataFromServerInitialized { get; }

    int? CheckUpdateEveryNumberOfSeconds { get; }
    string WebAdminUrl { get; }
    string WebAppCurrentEnvironmentName { get; }
    List<Models.Shared.WarehouseModel> ServerSideWarehouses { get; }
    List<Models.Shared.ZoneModel> ServerSideZones { get; }
    List<Models.Shared.SaleTypeModel> ServerSideSaleTypes { get; }
    TimeSpan ServerDateTimeOffset { get; }
    TenantSettingsMobileViewModel ServerSideTenantSettings { get; }
    TenantModel ServerSideTenant { get; }
    List<OwnerModel> ServerSideOwners { get; }
    TenantSettingsMobileViewModel.ControlSettingsModel.ControlZoneSettingsModel CurrentUserControlZoneSettings { get; }
    DateTime? LastUserInteractionDate { get; }
    ILoggerContextGlobalScopeProvider LoggerContextGlobalScopeProvider { get; }


    /// <summary>
    /// The read-only server values have no individual setters. A GetSharedDataResponse passed here
    /// is the interface's only input for them.
    /// </summary>
    void SetSharedDataFromServer(GetSharedDataResponse sharedDataFromServer);
    void SetLoggedInUserData(AuthorizationTokenModel userData);
    void SetCurrentUserControlZoneSettings(TenantSettingsMobileViewModel.ControlSettingsModel.ControlZoneSettingsModel controlZoneSettingsModel);
    void SetLastUserInteractionDate(DateTime lastUserInteractionDate);

    /// <summary>
    /// GetSerializedState and RestoreState are a pair: the string returned by one is the input the
    /// other takes.
    /// </summary>
    string GetSerializedState();
    void RestoreState(string serializedState);
}
