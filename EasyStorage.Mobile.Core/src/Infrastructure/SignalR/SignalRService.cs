/*
 * Owns at most one SignalR client for the mobile notification hub per service instance. Initialize
 * creates and starts a client only when server data is initialized, user data is valid and no
 * client exists, claiming the field under a lock before the slow start so concurrent calls don't
 * build two. A client whose start fails is removed and disposed. Disconnect takes the client out
 * of the field under the same lock and disposes it outside, so no await runs inside a lock.
 */
using MvvmCross.Plugin.Messenger;
using System;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Common.Infrastructure.AppVersion;
using EasyStorage.Mobile.Core.Infrastructure.GlobalState;
using EasyStorage.Mobile.Core.Infrastructure.Settings;

namespace EasyStorage.Mobile.Core.Infrastructure.SignalR;

public class SignalRService : ISignalRService
{
    /// <summary>
    /// Static, so all instances share this lock, while the field it guards belongs to each
    /// instance.
    /// </summary>
    private static readonly object Lock = new();
    private readonly IGlobalStateService _globalStateService;
    private readonly ILoggerService<SignalRClient> _loggerService;
    private readonly IPersistentSettingsService _persistentSettingsService;
    private readonly IMvxMessenger _messenger;
    private readonly AppVersionService _appVersionService;
    private SignalRClient _mobileNotificationHub;

    public SignalRService(IGlobalStateService globalStateService, ILoggerService<SignalRClient> loggerService,
        IPersistentSettingsService persistentSettingsService, IMvxMessenger messenger, AppVersionService appVersionService)
    {
        _globalStateService = globalStateService;
        _loggerService = loggerService;
        _persistentSettingsService = persistentSettingsService;
        _messenger = messenger;
        _appVersionService = appVersionService;
    }

    public async Task Initialize()
    {
        SignalRClient client = null;

        lock (Lock)
        {
            // The three conditions are checked together under the lock, so a second call during an
            // ongoing start finds the field set and creates nothing.
            if (_globalStateService.IsDataFromServerInitialized && _globalStateService.UserData.IsValid && _mobileNotificationHub is null)
            {
                // The hub address is ApiUrl from persistent settings plus the fixed hub name.
                client = new SignalRClient(_loggerService, _messenger, _appVersionService, _globalStateService, _persistentSettingsService.GetSettings().ApiUrl, "mobile-notification-hub");
                _mobileNotificationHub = client;
            }
        }

        // A client whose start failed is let go, so that the next Initialize starts a new one.
        if (client is not null && !await client.Initialize())
        {
            lock (Lock)
            {
                // Compared with the client built above, so a field already cleared by Disconnect,
                // or holding a newer client, is left as it is.
                if (_mobileNotificationHub == client) _mobileNotificationHub = null;
            }

            await client.DisposeAsync();
        }
    }

    /// <summary>
    /// Does nothing when no client exists; the field is cleared before disposal, so a following
    /// Initialize can create a new client at once.
    /// </summary>
    public async Task Disconnect()
    {
        SignalRClient client = null;

        lock (Lock)
        {
            if (_mobileNotificationHub is not null)
            {
                client = _mobileNotificationHub;
                _mobileNotificationHub = null;
            }
        }

        if (client is not null)
        {
            await client.DisposeAsync();
        }
    }
}
