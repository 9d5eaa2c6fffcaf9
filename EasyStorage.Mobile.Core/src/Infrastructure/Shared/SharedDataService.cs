/*
 * Loads tenant-wide shared data from the server into global state and mirrors the tenant name into
 * the logger's global scope. When the API address is missing, the request fails, or no data comes
 * back, both are cleared. Data comes either from an unauthorized API request or from a response
 * the caller already holds. Both paths go through InitializeData, which uses static fields, so all
 * instances share one in-progress flag and version counter. A non-forced call made while a load
 * runs returns at once, while a forced call starts a new load regardless.
 */
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.GlobalState;
using EasyStorage.Mobile.Core.Infrastructure.Http;
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using EasyStorage.Mobile.Core.Infrastructure.Messenger;
using EasyStorage.Mobile.Core.Infrastructure.Settings;
using EasyStorage.Web.Client.Api.Mobile.Modules.Shared.Shared;

namespace EasyStorage.Mobile.Core.Infrastructure.Shared
{
    public class SharedDataService
    {
        private const string GetDataErrorMessage = "Initialize Shared Service";
        private const string TenantNamePropertyName = "TenantName";
        private readonly HttpApiClientFactory _httpApiClientFactory;
        private readonly ILoggerService<SharedDataService> _loggerService;
        private readonly ILocalizationService _localizationService;
        private readonly IGlobalStateService _globalStateService;
        private readonly IProgressMessageService _progressMessageService;
        private readonly IPersistentSettingsService _persistentSettingsService;
        /// <summary>
        /// Static, so the guard covers every instance of the service.
        /// </summary>
        private static readonly object InitializationLock = new object();
        private static bool _initializationInProgress;
        /// <summary>
        /// Incremented for each load that starts; lets only the newest load clear the in-progress
        /// flag.
        /// </summary>
        private static int _initializationVersion;

        public SharedDataService(
            HttpApiClientFactory httpApiClientFactory,
            ILoggerService<SharedDataService> loggerService,
            ILocalizationService localizationService,
            IGlobalStateService globalStateService,
            IProgressMessageService progressMessageService,
            IPersistentSettingsService persistentSettingsService)
        {
            _httpApiClientFactory = httpApiClientFactory;
            _loggerService = loggerService;
            _localizationService = localizationService;
            _globalStateService = globalStateService;
            _progressMessageService = progressMessageService;
            _persistentSettingsService = persistentSettingsService;
        }

        public async Task InitializeAsync(bool force = false, bool showProgressMessage = true)
        {
            var apiUrl = _persistentSettingsService.GetSettings().ApiUrl?.Trim();
            // A blank or unparsable address skips the request and clears data; RelativeOrAbsolute
            // also accepts relative strings.
            if (string.IsNullOrWhiteSpace(apiUrl) ||
                !Uri.TryCreate(apiUrl, UriKind.RelativeOrAbsolute, out _))
            {
                ClearSharedData();
                return;
            }

            await InitializeData(new InitializeDataModel(force, showProgressMessage, async () =>
            {
                try
                {
                    // An unsuccessful response, missing data or an exception all yield null, which
                    // InitializeData treats as a signal to clear shared data. Exceptions are
                    // logged here only as warnings.
                    var request = new GetSharedDataRequest();
                    var response = await _httpApiClientFactory.GetMobileApiNotAuthorizedClient().Execute(request);
                    if (response.Success && response.ResponseData != null)
                        return response.ResponseData;
                }
                catch (Exception ex)
                {
                    _loggerService.CreateEvent($"{GetDataErrorMessage}").AddException(ex).LogWarning();
                }

                return null;
            }));
        }

        public async Task InitializeAsync(GetSharedDataResponse sharedData)
        {
            // Forced, with no progress message, so the supplied data is applied even while a
            // fetched load is still running.
            await InitializeData(new InitializeDataModel(true, false, () => Task.FromResult(sharedData)));
        }

        private async Task InitializeData(InitializeDataModel initializeDataModel)
        {
            int initializationVersion;
            lock (InitializationLock)
            {
                // Force clears the flag, so the check below never blocks a forced call.
                if (initializeDataModel.Force)
                    _initializationInProgress = false;

                // A non-forced call during a running load returns immediately, without waiting for
                // that load or applying anything.
                if (_initializationInProgress)
                    return;

                if (!_initializationInProgress)
                    _initializationInProgress = true;

                // Captured under the lock. For example, load A gets 1 and a forced load B gets 2;
                // when A finishes later, it sees 1 != 2 and leaves the flag set for B.
                initializationVersion = ++_initializationVersion;
            }

            try
            {
                if (initializeDataModel.ShowProgressMessage)
                    _progressMessageService.ShowProgressMessage(_localizationService.GetString("global_show_progress_message"));

                // Awaited outside the lock, so other calls can reach the guard in the meantime.
                var response = await initializeDataModel.GetSharedDataFunc();
                lock (InitializationLock)
                {
                    if (response != null)
                    {
                        try
                        {
                            _globalStateService.SetSharedDataFromServer(response);
                            // A failure here, such as a response without Tenant, is logged as an
                            // error, and the data set on the line above stays in place.
                            _globalStateService.LoggerContextGlobalScopeProvider.SetProperty(new LoggerContextProperty(TenantNamePropertyName, response.Tenant.Name));
                        }
                        catch (Exception ex)
                        {
                            _loggerService.CreateEvent($"{GetDataErrorMessage}").AddException(ex).LogError();
                        }
                    }
                    else
                        ClearSharedData();
                }
            }
            catch (Exception e)
            {
                // Reached when showing the progress message or running the fetch delegate throws;
                // state is cleared just as for a null response.
                ClearSharedData();
                _loggerService.CreateEvent($"{GetDataErrorMessage}").AddException(e).LogError();
            }
            finally
            {
                lock (InitializationLock)
                {
                    // Only the load that started last resets the flag, as in the version example
                    // above.
                    if (initializationVersion == _initializationVersion)
                        _initializationInProgress = false;
                }

                // Hidden only if this call showed it, and only after the flag has been released.
                if (initializeDataModel.ShowProgressMessage)
                    _progressMessageService.HideProgressMessage();
            }
        }

        private void ClearSharedData()
        {
            // Sets shared data to null and the tenant name on the logger scope to an empty string.
            _globalStateService.SetSharedDataFromServer(null);
            _globalStateService.LoggerContextGlobalScopeProvider.SetProperty(new LoggerContextProperty(TenantNamePropertyName, string.Empty));
        }

        /// <summary>
        /// Bundles the force flag, the progress flag and the delegate that produces the shared data
        /// for InitializeData.
        /// </summary>
        public class InitializeDataModel
        {
            public bool Force { get; }
            public bool ShowProgressMessage { get; }
            public Func<Task<GetSharedDataResponse>> GetSharedDataFunc { get; }

            public InitializeDataModel(bool force, bool showProgressMessage, Func<Task<GetSharedDataResponse>> getSharedDataFunc)
            {
                Force = force;
                ShowProgressMessage = showProgressMessage;
                GetSharedDataFunc = getSharedDataFunc;
            }
        }
    }
}
