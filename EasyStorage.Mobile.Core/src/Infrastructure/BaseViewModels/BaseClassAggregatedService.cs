/*
 * Collects the services and options that view models depend on into one object, so a base view
 * model needs a single constructor argument instead of about thirty. The constructor stores each
 * injected reference in a get-only property of the same type and does nothing else: it checks no
 * values, wraps nothing and calls no service. View models read only the members they use;
 * BaseViewModel<TParameter>, for example, copies JsonService once in its own constructor. The
 * properties cannot change after construction, so every view model given the same instance shares
 * the same service objects.
 */
using EasyStorage.Common.Infrastructure.Environment;
using EasyStorage.Common.Infrastructure.Json;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Common.Infrastructure.Time;
using EasyStorage.Mobile.Core.Infrastructure.Audio;
using EasyStorage.Mobile.Core.Infrastructure.ApiError;
using EasyStorage.Mobile.Core.Infrastructure.Colors;
using EasyStorage.Mobile.Core.Infrastructure.Device;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Dispatchers;
using EasyStorage.Mobile.Core.Infrastructure.Http;
using EasyStorage.Mobile.Core.Infrastructure.Icons;
using EasyStorage.Mobile.Core.Infrastructure.Keyboard;
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using EasyStorage.Mobile.Core.Infrastructure.Messenger;
using EasyStorage.Mobile.Core.Infrastructure.Navigation;
using EasyStorage.Mobile.Core.Infrastructure.Notification;
using EasyStorage.Mobile.Core.Infrastructure.Resources;
using EasyStorage.Mobile.Core.Infrastructure.Settings;
using EasyStorage.Mobile.Core.Infrastructure.Dependency;
using EasyStorage.Mobile.Core.Infrastructure.RetryableOperation;
using EasyStorage.Mobile.Core.Infrastructure.GlobalState;
using EasyStorage.Mobile.Core.Infrastructure.History;
using EasyStorage.Mobile.Core.Infrastructure.FormattedText;
using EasyStorage.Mobile.Core.Infrastructure.Logger;
using Microsoft.Extensions.Options;
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;

/// <summary>
/// The class has no behaviour of its own; any change to what view models can reach goes through the
/// parameter list, the assignments and the properties together.
/// </summary>
public class BaseClassAggregatedService : IBaseClassAggregatedService
{
    /// <summary>
    /// Adding a service takes three matching edits: a parameter here, an assignment in this body
    /// and a get-only property below; a missed assignment leaves that property null.
    /// </summary>
    public BaseClassAggregatedService(ILoggerServiceBase loggerService,
        INavigationService navigationService,
        IKeyboardService keyboardService,
        IViewHistoryService viewHistoryService,
        IMvxMessenger messenger,
        IDialogService dialogService,
        IResourceService resourceService,
        ILocalizationService localizationService,
        IColorService colorService,
        IIconService iconService,
        INotificationService notificationService,
        IGlobalStateService globalStateService,
        IPersistentSettingsService persistentSettingsService,
        IApiErrorProcessingService apiErrorProcessingService,
        HttpApiClientFactory httpApiClientFactory,
        IProgressMessageService progressMessageService,
        IDeviceTypeService deviceTypeService,
        IAudioService audioService,
        ICustomToastService customToastService,
        IMainThreadSafeDispatcher mainThreadSafeDispatcher,
        IDependencyService dependencyService,
        IRetryableOperationService retryableOperationService,
        LoggerLastUserActionsService loggerLastUserActionsService,
        ITextFormattedFactory formattedTextFactory,
        IProductColorService productColorService,
        DefaultJsonService jsonService,
        IOptions<EnvironmentOptions> environmentOptions,
        IOptions<PagingOptions> pagingOptions,
        ITimeService timeService)
    {
        // References are stored exactly as passed, so a null argument is kept as null and only
        // fails later, when a view model first uses that property.
        LoggerService = loggerService;
        NavigationService = navigationService;
        KeyboardService = keyboardService;
        ViewHistoryService = viewHistoryService;
        Messenger = messenger;
        DialogService = dialogService;
        ResourceService = resourceService;
        LocalizationService = localizationService;
        ColorService = colorService;
        IconService = iconService;
        NotificationService = notificationService;
        GlobalStateService = globalStateService;
        PersistentSettingsService = persistentSettingsService;
        ApiErrorProcessingService = apiErrorProcessingService;
        // HttpApiClientFactory is taken and exposed as a concrete class rather than an interface,
        // so consumers are bound to that exact type.
        HttpApiClientFactory = httpApiClientFactory;
        ProgressMessageService = progressMessageService;
        DeviceTypeService = deviceTypeService;
        AudioService = audioService;
        CustomToastService = customToastService;
        MainThreadSafeDispatcher = mainThreadSafeDispatcher;
        DependencyService = dependencyService;
        RetryableOperationService = retryableOperationService;
        // LoggerLastUserActionsService and, below, DefaultJsonService are also concrete types,
        // unlike most neighbouring dependencies.
        LoggerLastUserActionsService = loggerLastUserActionsService;
        FormattedTextFactory = formattedTextFactory;
        ProductColorService = productColorService;
        JsonService = jsonService;
        // Both options are kept as IOptions wrappers rather than unwrapped here, so each consumer
        // reads .Value itself when it needs the settings.
        EnvironmentOptions = environmentOptions;
        PagingOptions = pagingOptions;
        TimeService = timeService;
    }

    /// <summary>
    /// Every property from here down is get-only and assigned only in the constructor above.
    /// </summary>
    public ILoggerServiceBase LoggerService { get; }

    public INavigationService NavigationService { get; }

    public IKeyboardService KeyboardService { get; }

    public IViewHistoryService ViewHistoryService { get; }

    public IMvxMessenger Messenger { get; }

    public IDialogService DialogService { get; }

    public IResourceService ResourceService { get; }

    public ILocalizationService LocalizationService { get; }

    public IColorService ColorService { get; }
    
    public IIconService IconService { get; }
    
    public INotificationService NotificationService { get; }

    public IGlobalStateService GlobalStateService { get; }

    public IPersistentSettingsService PersistentSettingsService { get; }

    public IApiErrorProcessingService ApiErrorProcessingService { get; }

    public HttpApiClientFactory HttpApiClientFactory { get; }

    public IProgressMessageService ProgressMessageService { get; }

    public IDeviceTypeService DeviceTypeService { get; }

    public IAudioService AudioService { get; }

    public ICustomToastService CustomToastService { get; }

    public IMainThreadSafeDispatcher MainThreadSafeDispatcher { get; }
    public IDependencyService DependencyService { get; }

    public IRetryableOperationService RetryableOperationService { get; }

    public LoggerLastUserActionsService LoggerLastUserActionsService { get; }

    public ITextFormattedFactory FormattedTextFactory { get; }

    public IProductColorService ProductColorService { get; }

    /// <summary>
    /// BaseViewModel&lt;TParameter&gt; uses this to deserialize the JSON navigation parameter taken
    /// from the init bundle.
    /// </summary>
    public DefaultJsonService JsonService { get; }

    public IOptions<EnvironmentOptions> EnvironmentOptions { get; }
    
    public IOptions<PagingOptions> PagingOptions { get; }
    
    public ITimeService TimeService { get; }
}
