/*
 * Bundles the services that base view models share into one injectable contract, so a view model
 * takes one dependency instead of many constructor parameters. It gathers navigation, MvvmCross
 * messaging, dialogs, localization, colors, notifications, error processing, HTTP client creation,
 * audio, main-thread dispatch, retries, logging, JSON, time, and options read through IOptions.
 * Every property is get-only, so the set of services cannot be swapped through this contract once
 * the aggregate is built.
 */
using EasyStorage.Common.Infrastructure.Environment;
using EasyStorage.Common.Infrastructure.Json;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Common.Infrastructure.Time;
using EasyStorage.Mobile.Core.Infrastructure.ApiError;
using EasyStorage.Mobile.Core.Infrastructure.Audio;
using EasyStorage.Mobile.Core.Infrastructure.Colors;
using EasyStorage.Mobile.Core.Infrastructure.Device;
using EasyStorage.Mobile.Core.Infrastructure.Dependency;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Dispatchers;
using EasyStorage.Mobile.Core.Infrastructure.FormattedText;
using EasyStorage.Mobile.Core.Infrastructure.GlobalState;
using EasyStorage.Mobile.Core.Infrastructure.Http;
using EasyStorage.Mobile.Core.Infrastructure.History;
using EasyStorage.Mobile.Core.Infrastructure.Icons;
using EasyStorage.Mobile.Core.Infrastructure.Keyboard;
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using EasyStorage.Mobile.Core.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.Messenger;
using EasyStorage.Mobile.Core.Infrastructure.Navigation;
using EasyStorage.Mobile.Core.Infrastructure.Notification;
using EasyStorage.Mobile.Core.Infrastructure.Resources;
using EasyStorage.Mobile.Core.Infrastructure.RetryableOperation;
using EasyStorage.Mobile.Core.Infrastructure.Settings;
using Microsoft.Extensions.Options;
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;

public interface IBaseClassAggregatedService
{
    ILoggerServiceBase LoggerService { get; }
    INavigationService NavigationService { get; }
    IKeyboardService KeyboardService { get; }
    IViewHistoryService ViewHistoryService { get; }
    IMvxMessenger Messenger { get; }
    IDialogService DialogService { get; }
    IResourceService ResourceService { get; }
    ILocalizationService LocalizationService { get; }
    IColorService ColorService { get; }
    IIconService IconService { get; }
    INotificationService NotificationService { get; }
    IGlobalStateService GlobalStateService { get; }
    IPersistentSettingsService PersistentSettingsService { get; }
    /// <summary>
    /// The error processing service shown above, so view models can report server error codes
    /// through the aggregate.
    /// </summary>
    IApiErrorProcessingService ApiErrorProcessingService { get; }
    /// <summary>
    /// HttpApiClientFactory, LoggerLastUserActionsService and DefaultJsonService are concrete
    /// classes rather than interfaces, so an implementation must supply those exact types.
    /// </summary>
    HttpApiClientFactory HttpApiClientFactory { get; }
    IProgressMessageService ProgressMessageService { get; }
    IDeviceTypeService DeviceTypeService { get; }
    IAudioService AudioService { get; }
    ICustomToastService CustomToastService { get; }
    IMainThreadSafeDispatcher MainThreadSafeDispatcher { get; }
    IDependencyService DependencyService { get; }
    IRetryableOperationService RetryableOperationService { get; }
    LoggerLastUserActionsService LoggerLastUserActionsService { get; }
    ITextFormattedFactory FormattedTextFactory { get; }
    IProductColorService ProductColorService { get; }
    DefaultJsonService JsonService { get; }
    /// <summary>
    /// IOptions exposes the configured EnvironmentOptions and PagingOptions through its Value
    /// property.
    /// </summary>
    IOptions<EnvironmentOptions> EnvironmentOptions { get; }
    IOptions<PagingOptions> PagingOptions { get; }
    ITimeService TimeService { get; }
}
