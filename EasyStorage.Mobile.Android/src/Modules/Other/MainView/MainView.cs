/*
 * Runs the app's main activity: it builds the toolbar, navigation drawer, progress overlay and
 * focus highlight in OnCreate, and binds drawer item visibility to view-model properties.
 * Resume-time work is undone later in the lifecycle. OnResume subscribes to connectivity and
 * shared-data messages, registers the barcode scanner receiver and schedules a repeating
 * update-check alarm. OnPause and OnStop unregister the receiver, dispose the subscriptions and
 * cancel the alarm. The alarm fires the nested CheckAppUpdate receiver, which asks the server for
 * a newer version and publishes AppUpdateIsAvailable, and the subscription then sets
 * IsUpdateAppVisible on the UI thread. A restore from a saved bundle or from recent history is
 * sent to the splash screen instead.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.View;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Fragment.App;
using EasyStorage.Common.Infrastructure.Environment;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Common.Infrastructure.Update;
using EasyStorage.Mobile.Android.Infrastructure.ActivityManager;
using EasyStorage.Mobile.Android.Infrastructure.AdminSso;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Infrastructure.Intents;
using EasyStorage.Mobile.Android.Infrastructure.Network;
using EasyStorage.Mobile.Android.Infrastructure.Permissions;
using EasyStorage.Mobile.Android.Modules.Other.BindableProgressControlView;
using EasyStorage.Mobile.Android.Modules.Other.QuickActionsView.Fragments;
using EasyStorage.Mobile.Android.Modules.Other.SplashScreen;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.GlobalState;
using EasyStorage.Mobile.Core.Infrastructure.Http;
using EasyStorage.Mobile.Core.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Infrastructure.Version;
using EasyStorage.Mobile.Core.Modules.Configuration.SettingsView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlListView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Other.QuickActionsView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryListView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ChangeProductInventoryView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ConvertProductView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.MoveProductBetweenWarehousesView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.MoveProductView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductsView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Container.MoveContainerBetweenWarehousesView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Container.MoveContainerView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.Models;
using EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StoragesView.ViewModels;
using EasyStorage.Web.Client.Api.Mobile.Modules.Shared.Update;
using Google.Android.Material.Navigation;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Serilog.Core;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Environment = EasyStorage.Common.Infrastructure.Environment.Environment;
using Fragment = AndroidX.Fragment.App.Fragment;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using IMvxAndroidView = MvvmCross.Platforms.Android.Views.IMvxAndroidView;

namespace EasyStorage.Mobile.Android.Modules.Other.MainView
{
    /// <summary>
    /// SingleTop means a launch aimed at this activity while it is already on top arrives in
    /// OnNewIntent instead of creating a second instance. That is how admin SSO results reach
    /// HandleAdminSsoIntent. Exported lets other apps start the activity.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(
        Name = "easyStorage.Mobile.Android.MainView",
        LaunchMode = LaunchMode.SingleTop,
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, // disable activity recreation when orientation is changed -> we want to handle request focus after all components are already visible and not reload form
        Theme = "@style/Theme.Base.NoActionBar",
        Exported = true)]
    public class MainView : MvxActivity<MainViewModel>, IPermissionServiceEnabledActivity
    {
        /// <summary>
        /// Looked up in ConfigureActivity after SetContentView; the toolbar becomes the support
        /// action bar so the home button and options menu appear on it.
        /// </summary>
        private Toolbar               _toolbar;
        /// <summary>
        /// The drawer opened from the toolbar home button; DrawerItemSelected closes it before
        /// navigating.
        /// </summary>
        private DrawerLayout          _drawer;
        /// <summary>
        /// The drawer's navigation menu; every menu-visibility property reaches its items through
        /// GetDrawerMenuItem, and while this is null the getters return false and the setters do
        /// nothing.
        /// </summary>
        private NavigationView        _navigationView;
        /// <summary>
        /// Progress overlay created in OnCreate; changes are queued through AddChange from whatever
        /// thread reports them and applied with ApplyChange on the UI thread.
        /// </summary>
        private BindableProgressControl _progress;

        /// <summary>
        /// Intent aimed at the CheckAppUpdate receiver; CancelAppUpdate treats a non-null value as
        /// the sign that an alarm may have been scheduled.
        /// </summary>
        private Intent          _appUpdateBackgroundCheckIntent;

        /// <summary>
        /// The PendingIntent handed to AlarmManager; the same pending intent must be passed to
        /// Cancel for the repeating alarm to stop.
        /// </summary>
        private PendingIntent _appUpdateBackgroundCheckPendingIntent;
        
        /// <summary>
        /// Built on the first resume and kept, so later resumes do not create and apply a second
        /// set of bindings.
        /// </summary>
        private MvxFluentBindingDescriptionSet<MainView, MainViewModel> _bindingSet;

        /// <summary>
        /// Subscription to AppUpdateIsAvailable, created inside the shared-data handler only when
        /// an update interval is configured; OnStop disposes it and sets it to null.
        /// </summary>
        private MvxSubscriptionToken _appUpdateIsAvailableSubscriptionToken;
        /// <summary>
        /// Subscription to shared-data messages; ConfigureCheckAppUpdate subscribes only while this
        /// is null, so OnStop clears it to allow a fresh subscription on the next resume.
        /// </summary>
        private MvxSubscriptionToken _checkAppUpdateSubscriptionToken;
        /// <summary>
        /// Connectivity subscription created on each resume by ConfigureConnectionCheck and
        /// disposed in OnStop.
        /// </summary>
        private MvxSubscriptionToken _connectivityChangedSubscriptionToken;
        
        /// <summary>
        /// One receiver instance is created in OnCreate, registered in OnResume and unregistered in
        /// OnPause. Unregistering must pass the same instance that was registered.
        /// </summary>
        private BarcodeScannerIntentBroadcastReceiver _barcodeScannerIntentBroadcastReceiver;
        
        /// <summary>
        /// Built in OnCreate with this activity as context; Initialize runs on resume and Cleanup
        /// on stop.
        /// </summary>
        private NetworkConnectionCheckService _networkConnectionService;
        
        /// <summary>
        /// Android calls this for every touch, key or trackball event sent to the activity; after
        /// the base call, the view model is told about the interaction.
        /// </summary>
        public override async void OnUserInteraction()
        {
            base.OnUserInteraction();
            await ViewModel.OnUserInteraction();
        }

        /// <summary>
        /// Reads the recorded reasons for earlier process exits from the activity-manager service
        /// and logs them as one warning. The list is serialized with the JSON service into a log
        /// context property. Any exception is logged as an error, so OnCreate continues.
        /// </summary>
        private void SendHistoricalExits()
        {
            var loggerService = ServiceLocator.CreateLoggerService<MainView>();
            
            try
            {
                var activityManagerService = ServiceLocator.Resolve<ActivityManagerService>();
                var exits                  = activityManagerService.GetHistoricalProcessExitReasons();

                // No recorded exits means nothing to report, and no log event is written.
                if (!exits.Any())
                {
                    return;
                }

                var jsonService = ServiceLocator.Resolve<Common.Infrastructure.Json.DefaultJsonService>();
                
                // The scope attaches the property only to log events written inside it, here the
                // single warning.
                using (var scope = new Common.Infrastructure.Logger.LoggerContextScope())
                {
                    scope.SetProperty(new Common.Infrastructure.Logger.LoggerContextProperty("HistoricalExitReasons", exits, jsonService));
                    loggerService.CreateEvent($"On Start - Historical exit reasons").LogWarning();
                }
            }
            catch (Exception e)
            {
                loggerService.CreateEvent($"Error getting historical exists reasons.").AddException(e).LogError();
            }
        }

        /// <summary>
        /// Either hands off to the splash screen or performs the full setup. For the setup, the
        /// order matters: orientation, then layout inflation, then view lookups, progress and
        /// receivers, and finally the focus highlight that needs the inflated content frame.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            // A saved bundle or a launch from recent history redirects to the splash screen, but
            // only while the static _initialized flag is false. That flag is reset only when the
            // process starts again. Example: the OS ends the process and the user reopens the app
            // from recents. The new process has _initialized false and receives a bundle, so
            // StartFresh runs. A later recreation inside the same process, with the flag already
            // true, takes the normal path.
            if (ShouldStartFreshAfterRestoreFromBundle(bundle) && !_initialized)
            {
                var loggerService = ServiceLocator.CreateLoggerService<MainView>();

                loggerService.CreateEvent($"Should start fresh splash activity").LogWarning();
                
                // Android requires the base OnCreate before the activity can finish; passing null
                // keeps saved fragment state from being restored before StartFresh replaces this
                // activity.
                base.OnCreate(null);
                StartFresh();
                
                return;
            }
            
            // Normal path: the base call restores the bundle, if any, and attaches the MvvmCross
            // view model used by everything below.
            base.OnCreate(bundle);
            
            SendHistoricalExits();
            
            // Recording the start in the last-user-actions log is best effort; any failure is
            // swallowed so it cannot stop the activity from starting.
            try { ServiceLocator.LoggerLastUserActionsService.AddEvent($"On Start - bundle set: {bundle != null}", null); }
            catch
            {
                // ignored
            }

            // The view model names the orientation as a string, which must match a
            // ScreenOrientation member name such as "Portrait". Any other string leaves
            // RequestedOrientation unchanged.
            ViewModel.OnChangeOrientationAction = orientationName =>
                                                  {
                                                      if (Enum.TryParse(orientationName, out ScreenOrientation newOrientation))
                                                      {
                                                          RequestedOrientation = newOrientation;
                                                      }
                                                  };
            
            // Runs after the callback is assigned, so the view model has a handler to report the
            // orientation to.
            ViewModel.ChangeOrientation();

            SetContentView(Resource.Layout.MainView);

            if (Window != null)
            {
                // StateHidden keeps the keyboard closed when the activity opens, and AdjustResize
                // shrinks the layout to fit above the keyboard when it appears.
                Window.SetSoftInputMode(SoftInput.StateHidden | SoftInput.AdjustResize);
                // Keeps the display from sleeping while this activity is in the foreground.
                Window.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);
            }
            
            // Must follow SetContentView, because it looks up the toolbar, drawer and navigation
            // view in the inflated layout.
            ConfigureActivity();
            
            var progressLogger = ServiceLocator.CreateLoggerService<BindableProgressControl>();

            var loggerProgressService = Mvx.IoCProvider.Resolve<Core.Infrastructure.Logger.LoggerProgressVisibleService>();
            
            _progress = new BindableProgressControl(this, progressLogger, loggerProgressService);

            // The overlay starts hidden until the first progress change is reported.
            _progress.HideProgressAndInitializeState();
            
            // The callback may be invoked from any thread. Each change is queued immediately on
            // the calling thread, and the UI-thread dispatch then runs ApplyChange, so the
            // progress view itself is touched only on the UI thread.
            ViewModel.BaseClassAggregatedService.ProgressMessageService.OnProgressChanged = (isVisible, canDismiss, message, progressId) =>
                                                                                            {
                                                                                                _progress.AddChange(new ProgressChangeModel()
                                                                                                {
                                                                                                    Message    = message,
                                                                                                    CanDismiss = canDismiss,
                                                                                                    IsVisible  = isVisible,
                                                                                                    ProgressId = progressId
                                                                                                });

                                                                                                ServiceLocator.MainThreadSafeDispatcher
                                                                                                              .RunOnUIThread(() =>
                                                                                                                             {
                                                                                                                                 _progress.ApplyChange();

                                                                                                                                 return Task.CompletedTask;
                                                                                                                             });
                                                                                            };

            // Only created here; it is registered in OnResume and unregistered in OnPause.
            _barcodeScannerIntentBroadcastReceiver = new BarcodeScannerIntentBroadcastReceiver();
            _networkConnectionService = new NetworkConnectionCheckService(ServiceLocator.CreateLoggerService<NetworkConnectionCheckService>(), this);
            
            // Needs the content_frame view from the inflated layout, so it must follow
            // SetContentView.
            ConfigureFocusedElementHighlight();

            // Static, so it stays true for the rest of the process and later recreations with a
            // bundle skip the splash-screen redirect.
            _initialized = true;
        }

        /// <summary>
        /// Each start lets the view model handle the logged-in user; an exception from it is logged
        /// as an error instead of leaving this async void method.
        /// </summary>
        protected override async void OnStart()
        {
            base.OnStart();
            
            var logger = ServiceLocator.CreateLoggerService<MainView>();

            try
            {
                // handle logged user on start
                await ViewModel?.HandleLoggedInUserOnStart();
            }
            catch (Exception e)
            {
                logger.CreateEvent($"On Start Error").AddException(e).LogError();
            }
        }

        protected override async void OnResume()
        {
            base.OnResume();

            // Shown by default on every resume; the connectivity subscription set up below
            // replaces it with the inverse of the reported connection state when a
            // ConnectivityChanged message arrives.
            if (ViewModel != null)
            {
                ViewModel.IsConnectionErrorVisible = true;
            }

            var logger = ServiceLocator.CreateLoggerService<MainView>();
            
            try
            {
                // View-model subscriptions and property handlers are configured only when the view
                // model is not closing; IsAlreadyInitialized is passed through unchanged.
                if (ViewModel?.IsClosing == false)
                {
                    ViewModel.ConfigurePropertyChangedObsoleteInFuture(ViewModel.IsAlreadyInitialized);
                    ViewModel.ConfigureSubscriptionsObsoleteInFuture(ViewModel.IsAlreadyInitialized);
                }
                
                // Runs on every resume, but the bindings are built only on the first call.
                ConfigureMenuBindings();
                                
                ViewModel.ConfigureEventsAndApplicationInfo();

                // Subscribes only when OnStop cleared the previous token, so repeated resumes do
                // not stack subscriptions.
                ConfigureCheckAppUpdate();

                // A failure in the connection check is logged as a warning only, so scanner
                // registration and SignalR initialization still run.
                try
                {
                    ConfigureConnectionCheck();
                }
                catch (Exception e)
                {
                    logger.CreateEvent($"ConfigureConnectionCheck").AddException(e).LogWarning();
                }
                
                // Registers the scanner receiver again after OnPause unregistered it.
                ConfigureScannerIntentReaders();

                // Awaited last, after every other resume step; any exception falls into the outer
                // catch and is logged as an error.
                await ServiceLocator.SignalRService.Initialize();
            }
            catch (Exception e)
            {
                logger.CreateEvent($"On Resume Error").AddException(e).LogError();
            }
        }
        
        /// <summary>
        /// Queued navigations and view-history actions are replayed after the resume has completed.
        /// </summary>
        protected override void OnPostResume()
        {
            base.OnPostResume();

            if (global::Android.OS.Looper.MainLooper != null)
            {
                // Posting to the main looper delays the work until the current resume pass
                // finishes. Task.Run then moves it off the UI thread.
                new Handler(global::Android.OS.Looper.MainLooper).Post(new Action(() =>
                {
                    _ = Task.Run(async () =>
                    {
                        if (ViewModel != null)
                        {
                            // Queued navigations are processed before queued view-history actions.
                            // Exceptions from either are logged by LogExceptionIfAny.
                            await ViewModel.BaseClassAggregatedService.NavigationService.ProcessQueuedNavigations();
                            await ViewModel.BaseClassAggregatedService.ViewHistoryService.ProcessQueuedActions();
                        }
                    }).LogExceptionIfAny(() => ServiceLocator.CreateLoggerService<MainView>());
                }));
            }
        }

        /// <summary>
        /// Because of SingleTop, a new intent for an activity already on top arrives here; it is
        /// passed on to the admin SSO handler.
        /// </summary>
        protected override async void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            
            await HandleAdminSsoIntent(intent);
        }

        /// <summary>
        /// The subscription is made before Initialize, so a connectivity message published while
        /// the service starts already reaches the handler.
        /// </summary>
        private void ConfigureConnectionCheck()
        {
            _connectivityChangedSubscriptionToken = ServiceLocator.Messenger.Subscribe<NetworkConnectionCheckService.ConnectivityChanged>((c) =>
                                                           {
                                                               // Messenger callbacks can come from any thread, so
                                                               // the visibility change is dispatched to the UI
                                                               // thread.
                                                               ServiceLocator.MainThreadSafeDispatcher
                                                                             .RunOnUIThread(() =>
                                                                                            {
                                                                                                ViewModel.IsConnectionErrorVisible = !c.Connected;
                                                                                                
                                                                                                return Task.CompletedTask;
                                                                                            });
                                                           });
            
            _networkConnectionService.Initialize();
        }

        /// <summary>
        /// Builds an intent filter with the default category plus every action the scanner intent
        /// service reports as supported. The filter then registers the shared receiver instance.
        /// </summary>
        private void ConfigureScannerIntentReaders()
        {
            var barcodeScannerIntentService = Mvx.IoCProvider.Resolve<Core.Infrastructure.Scanner.IBarcodeScannerIntentService>();
            
            var intentFilter = new IntentFilter();
            intentFilter.AddCategory(Intent.CategoryDefault);

            foreach (var intentAction in barcodeScannerIntentService.GetSupportedIntentActions())
            {
                intentFilter.AddAction(intentAction);
            }

            // The overload taking ReceiverFlags exists from API 33; Exported lets broadcasts sent
            // by other apps reach the receiver. Older versions use the overload without flags.
            if (OperatingSystem.IsAndroidVersionAtLeast(33))
            {
                RegisterReceiver(_barcodeScannerIntentBroadcastReceiver, intentFilter, ReceiverFlags.Exported);
            }
            else
            {
                RegisterReceiver(_barcodeScannerIntentBroadcastReceiver, intentFilter);
            }
        }
        
        /// <summary>
        /// Reverses most of the OnResume setup. The view model's event handlers and the update
        /// alarm are released, subscriptions are disposed, the network service is cleaned up and
        /// the update-to-new-version service is cancelled.
        /// </summary>
        protected override void OnStop()
        {
            base.OnStop();

            ViewModel.DisposeEventHandlers();
            
            // Stops the repeating update-check alarm so it does not fire while the activity is
            // stopped.
            CancelAppUpdate();

            // Both update-related tokens are set to null after disposal; the check-update token
            // must be null for ConfigureCheckAppUpdate to subscribe again on the next resume.
            _appUpdateIsAvailableSubscriptionToken.DisposeIfNotNull();
            _appUpdateIsAvailableSubscriptionToken = null;
            _connectivityChangedSubscriptionToken.DisposeIfNotNull();
            _checkAppUpdateSubscriptionToken.DisposeIfNotNull();
            _checkAppUpdateSubscriptionToken = null;
            
            _networkConnectionService.Cleanup();

            // The null-conditional call only skips Cancel when resolution returns null.
            Mvx.IoCProvider.Resolve<IUpdateToNewVersionService>()?.Cancel();
        }
        
        private void ConfigureActivity()
        {
            _toolbar        = FindViewById<Toolbar>(Resource.Id.toolbar);
            _drawer         = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            _navigationView = FindViewById<NavigationView>(Resource.Id.nav_view);

            SetSupportActionBar(_toolbar);
            
            // Home-as-up shows the environment icon set below; tapping it arrives in
            // OnOptionsItemSelected as Android.Resource.Id.Home and opens the drawer.
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);

            SetActionBarIconPerEnvironment();
            
            SupportActionBar.SetTitle(Resource.String.barcode_scanner);

            // With Focusable set to false, the drawer layout itself cannot take focus.
            _drawer.Focusable = false;
            _navigationView.NavigationItemSelected += DrawerItemSelected;
            
            // Every drawer state change, such as the start of a drag or settling open or closed,
            // hides the keyboard.
            _drawer.DrawerStateChanged += (_, _) =>
                                          {
                                              ViewModel.HideKeyboard();
                                          };
        }
        
        /// <summary>
        /// Chooses the home indicator drawable from the configured environment name. Production and
        /// Priravan share the production icon. Any other parsed value leaves the indicator as it
        /// was.
        /// </summary>
        private void SetActionBarIconPerEnvironment()
        {
            var environment = EnvironmentName.ParseEnvironment(ViewModel.BaseClassAggregatedService.EnvironmentOptions.Value.Name);
            switch (environment)
            {
                case Environment.Development:
                    SupportActionBar?.SetHomeAsUpIndicator(Resource.Drawable.home_dev);
                    break;
                case Environment.Test:
                    SupportActionBar?.SetHomeAsUpIndicator(Resource.Drawable.home_test);
                    break;
                case Environment.Staging:
                    SupportActionBar?.SetHomeAsUpIndicator(Resource.Drawable.home_staging);
                    break;
                case Environment.Production:
                case Environment.Priravan:
                    SupportActionBar?.SetHomeAsUpIndicator(Resource.Drawable.home_prod);
                    break;
            }
        }

        /// <summary>
        /// Binds each drawer-visibility property to IsLoggedIn, except ConvertProductButtonVisible,
        /// which follows IsConvertEnabled. The property setters then show or hide the matching menu
        /// items whenever those view-model values change.
        /// </summary>
        private void ConfigureMenuBindings()
        {
            if (_bindingSet == null)
            {
                _bindingSet = this.CreateBindingSet<MainView, MainViewModel>(); // must be in resume
                
                _bindingSet.Bind(this)
                           .For(i => i.LogOffButtonVisible)
                           .To(v => v.IsLoggedIn);
                
                _bindingSet.Bind(this)
                           .For(i => i.OperatorTaskVisible)
                           .To(v => v.IsLoggedIn);
                
                _bindingSet.Bind(this)
                           .For(i => i.DeliveriesButtonVisible)
                           .To(v => v.IsLoggedIn);
                
                _bindingSet.Bind(this)
                           .For(i => i.ProductsButtonVisible)
                           .To(v => v.IsLoggedIn);
                
                _bindingSet.Bind(this)
                           .For(i => i.LocationsButtonVisible)
                           .To(v => v.IsLoggedIn);
                
                _bindingSet.Bind(this)
                           .For(i => i.MoveContainerButtonVisible)
                           .To(v => v.IsLoggedIn);
                
                _bindingSet.Bind(this)
                           .For(i => i.MoveProductButtonVisible)
                           .To(v => v.IsLoggedIn);
                
                _bindingSet.Bind(this)
                           .For(i => i.MoveContainerBeetwenWarehousesButtonVisible)
                           .To(v => v.IsLoggedIn);
                
                _bindingSet.Bind(this)
                           .For(i => i.MoveProductBetweenWarehousesButtonVisible)
                           .To(v => v.IsLoggedIn);
                
                _bindingSet.Bind(this)
                           .For(i => i.ChangeProductInventoryButtonVisible)
                           .To(v => v.IsLoggedIn);
                
                _bindingSet.Bind(this)
                           .For(i => i.StocktakesButtonVisible)
                           .To(v => v.IsLoggedIn);
                
                _bindingSet.Bind(this)
                           .For(i => i.ControlButtonVisible)
                           .To(v => v.IsLoggedIn);
                
                _bindingSet.Bind(this)
                           .For(i => i.ConvertProductButtonVisible)
                           .To(v => v.IsConvertEnabled);

                // Apply creates the bindings described above; without it none of them would take
                // effect.
                _bindingSet.Apply();
            }
        }

        public override async void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            // Forwarded only on API 23 and later, where runtime permissions exist; on older
            // versions neither the base method nor the permissions service sees the result.
            if (OperatingSystem.IsAndroidVersionAtLeast(23))
            {
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                await PermissionsService.OnRequestPermissionsResult<MainView>(this, requestCode, permissions, grantResults);
            }
        }
        
        /// <summary>
        /// Binding target for the operator task entry; the getter reads the drawer item's current
        /// visibility and the setter shows or hides it by resource id. The properties below follow
        /// the same pattern.
        /// </summary>
        public bool OperatorTaskVisible
        {
            get => IsMenuItemVisible(Resource.Id.nav_operator_task_list);
            set => SetMenuItemVisible(Resource.Id.nav_operator_task_list, value);
        }
        
        public bool LogOffButtonVisible
        {
            get => IsMenuItemVisible(Resource.Id.nav_log_off);
            set => SetMenuItemVisible(Resource.Id.nav_log_off, value);
        }
        
        public bool DeliveriesButtonVisible
        {
            get => IsMenuItemVisible(Resource.Id.nav_delivery_list);
            set => SetMenuItemVisible(Resource.Id.nav_delivery_list, value);
        }
        
        public bool ProductsButtonVisible
        {
            get => IsMenuItemVisible(Resource.Id.nav_products);
            set => SetMenuItemVisible(Resource.Id.nav_products, value);
        }
        
        public bool LocationsButtonVisible
        {
            get => IsMenuItemVisible(Resource.Id.nav_locations);
            set => SetMenuItemVisible(Resource.Id.nav_locations, value);
        }
        
        public bool MoveContainerButtonVisible
        {
            get => IsMenuItemVisible(Resource.Id.nav_move_container);
            set => SetMenuItemVisible(Resource.Id.nav_move_container, value);
        }
        
        public bool MoveContainerBeetwenWarehousesButtonVisible
        {
            get => IsMenuItemVisible(Resource.Id.nav_move_container_between_warehouses);
            set => SetMenuItemVisible(Resource.Id.nav_move_container_between_warehouses, value);
        }
        
        public bool MoveProductButtonVisible
        {
            get => IsMenuItemVisible(Resource.Id.nav_move_product);
            set => SetMenuItemVisible(Resource.Id.nav_move_product, value);
        }
        
        public bool MoveProductBetweenWarehousesButtonVisible
        {
            get => IsMenuItemVisible(Resource.Id.nav_move_product_between_warehouses);
            set => SetMenuItemVisible(Resource.Id.nav_move_product_between_warehouses, value);
        }
        
        public bool ChangeProductInventoryButtonVisible
        {
            get => IsMenuItemVisible(Resource.Id.nav_change_product_inventory);
            set => SetMenuItemVisible(Resource.Id.nav_change_product_inventory, value);
        }
        
        public bool StocktakesButtonVisible
        {
            get => IsMenuItemVisible(Resource.Id.nav_stocktake_list);
            set => SetMenuItemVisible(Resource.Id.nav_stocktake_list, value);
        }
        
        public bool ControlButtonVisible
        {
            get => IsMenuItemVisible(Resource.Id.nav_control_list);
            set => SetMenuItemVisible(Resource.Id.nav_control_list, value);
        }
        
        public bool ConvertProductButtonVisible
        {
            get => IsMenuItemVisible(Resource.Id.nav_convert_product);
            set => SetMenuItemVisible(Resource.Id.nav_convert_product, value);
        }

        /// <summary>
        /// A missing menu or menu item counts as not visible.
        /// </summary>
        private bool IsMenuItemVisible(int id)
        {
            var navigationViewMenuItem = GetDrawerMenuItem(id);
            return navigationViewMenuItem != null && navigationViewMenuItem.IsVisible;
        }

        /// <summary>
        /// Does nothing when the navigation view or the item cannot be found.
        /// </summary>
        private void SetMenuItemVisible(int id, bool visible)
        {
            var navigationViewMenuItem = GetDrawerMenuItem(id);
            navigationViewMenuItem?.SetVisible(visible);
        }

        /// <summary>
        /// Searches the drawer's navigation menu by id; returns null while the navigation view is
        /// unset or the id is not in the menu.
        /// </summary>
        private IMenuItem GetDrawerMenuItem(int id)
        {
            var mainMenu = _navigationView?.Menu;

            return mainMenu?.FindItem(id);
        }

        /// <summary>
        /// Unregisters the scanner receiver registered in OnResume.
        /// </summary>
        protected override void OnPause()
        {
            var loggerService = ServiceLocator.CreateLoggerService<MainView>();
            
            base.OnPause();
            
            try
            {
                // Android throws when the receiver is not currently registered, for example if
                // OnResume stopped before registering it. That exception is logged as a warning.
                UnregisterReceiver(_barcodeScannerIntentBroadcastReceiver);
            }
            catch (Exception e)
            {
                loggerService.CreateEvent($"UnregisterReceiver").AddException(e).LogWarning();
            }
        }

        public override void OnBackPressed()
        {
            // The first visible fragment that implements the custom back-button interface takes
            // over the press. It receives GoBackIfMoreThanOneItemInBackstack as the callback for
            // when it wants the default behaviour.
            var visibleViewToCloseFragment = SupportFragmentManager!.Fragments!.FirstOrDefault<Fragment>(f => f.IsVisible);
            if (visibleViewToCloseFragment is IFragmentWithBackButtonImplementationBase customBackButtonFragment)
            {
                customBackButtonFragment.BackPressed(GoBackIfMoreThanOneItemInBackstack);

                return;
            }
            
            GoBackIfMoreThanOneItemInBackstack();
        }
        

        /// <summary>
        /// Goes back only when the fragment back stack holds more than one entry. Example: with a
        /// count of 2 the press is passed on and the top entry is removed. With a count of 1 or 0
        /// the press is only logged, so back never leaves the root view.
        /// </summary>
        private void GoBackIfMoreThanOneItemInBackstack()
        {
            int count = SupportFragmentManager!.BackStackEntryCount;
            if (count > 1)
            {
                ViewModel?.BaseClassAggregatedService?.LoggerLastUserActionsService?.AddNavigation($"Back press - close view", null);
                // The dispatcher runs the enabled back callbacks, which include the fragment
                // manager's back-stack handling.
                OnBackPressedDispatcher.OnBackPressed();
                return;
            }
            
            ViewModel?.BaseClassAggregatedService?.LoggerLastUserActionsService?.AddNavigation($"Back press", null);
        }

        // when drawer item selected
        private async void DrawerItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e)
        {
            // The drawer is closed first, and the 250 ms pause lets it close before the next view
            // is shown.
            _drawer.CloseDrawers();

            await Task.Delay(250);

            // The view history is cleared only for a logged-in user, so the chosen view starts a
            // fresh history; when logged out the history is kept.
            if (ViewModel.IsLoggedIn)
            {
                await ViewModel.BaseClassAggregatedService.ViewHistoryService.ClearHistory();
            }

            // Each drawer id opens its view model. The stocktake view is given a null
            // StocktakeProcessModel parameter, log off calls LogOutClicked without awaiting it,
            // and an unmatched id does nothing.
            switch (e.MenuItem.ItemId)
            {
                case Resource.Id.nav_operator_task_list:
                    await ViewModel.ShowViewModel<OperatorTasksGroupsViewModel>();
                    break;
                case Resource.Id.nav_delivery_list:
                    await ViewModel.ShowViewModel<DeliveryViewModel>();
                    break;
                case Resource.Id.nav_control_list:
                    await ViewModel.ShowViewModel<ControlSalesListViewModel>();
                    break;
                case Resource.Id.nav_stocktake_list:
                    await ViewModel.ShowViewModel<StocktakeOpenViewModel, StocktakeProcessModel>(null);
                    break;
                case Resource.Id.nav_products:
                    await ViewModel.ShowViewModel<ProductsViewModel>();
                    break;
                case Resource.Id.nav_locations:
                    await ViewModel.ShowViewModel<StoragesMainViewModel>();
                    break;
                case Resource.Id.nav_move_container:
                    await ViewModel.ShowViewModel<MoveContainerViewModel>();
                    break;
                case Resource.Id.nav_move_product:
                    await ViewModel.ShowViewModel<MoveProductViewModel>();
                    break;
                case Resource.Id.nav_move_container_between_warehouses:
                    await ViewModel.ShowViewModel<MoveContainerBetweenWarehousesViewModel>();
                    break;
                case Resource.Id.nav_move_product_between_warehouses:
                    await ViewModel.ShowViewModel<MoveProductBetweenWarehousesViewModel>();
                    break;
                case Resource.Id.nav_convert_product:
                    await ViewModel.ShowViewModel<ConvertProductViewModel>();
                    break;
                case Resource.Id.nav_change_product_inventory:
                    await ViewModel.ShowViewModel<ChangeProductInventoryViewModel>();
                    break;
                case Resource.Id.nav_settings:
                    await ViewModel.ShowViewModel<SettingsViewModel>();
                    break;
                case Resource.Id.nav_log_off:
                    ViewModel.LogOutClicked();
                    break;
            }
        }

        /// <summary>
        /// Inflates the nav_menu resource into the toolbar's options menu, which holds the quick
        /// actions item.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.nav_menu, menu);

            return base.OnCreateOptionsMenu(menu);
        }

        /// <summary>
        /// The framework calls this when it prepares the options menu; the quick actions item is
        /// shown only for a logged-in user and is hidden otherwise.
        /// </summary>
        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            var quickActions = menu.FindItem(Resource.Id.action_quick_actions);

            if (quickActions != null)
            {
                quickActions.SetVisible(ViewModel.IsLoggedIn);
            }

            return base.OnPrepareOptionsMenu(menu);
        }

        /// <summary>
        /// Home hides the keyboard and opens the drawer from the start edge. The quick actions item
        /// hides the keyboard and opens the quick actions dialog. Both cases still fall through to
        /// the base method, whose result is returned.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case global::Android.Resource.Id.Home:
                    {
                        ViewModel.HideKeyboard();
                        _drawer.OpenDrawer(GravityCompat.Start);
                        
                        break;
                    }
                case Resource.Id.action_quick_actions:
                    {
                        ViewModel.HideKeyboard();

                        // Started as a background task so the menu handler returns at once;
                        // exceptions are logged through LogExceptionIfAny.
                        _ = Task.Run(async () =>
                                     {
                                         await ShowQuickActionDialog();
                                     })
                                .LogExceptionIfAny(() => ServiceLocator.CreateLoggerService<MainView>());
                        
                        break;
                    }
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Shows the quick actions dialog only when MvvmCross reports a current top activity. The
        /// dialog's view model shares this view model's aggregated service. The fragment gets it as
        /// DataContext, and the OK callback does nothing beyond completing.
        /// </summary>
        private async Task ShowQuickActionDialog()
        {
            var dialogService = Mvx.IoCProvider.Resolve<IDialogService>();

            var currentTopActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
            
            if (currentTopActivity != null)
            {
                var model = new QuickActionsViewModel(ViewModel.BaseClassAggregatedService);
                
                var dialogFragment = new QuickActionsViewFragment
                {
                    DataContext = model
                };
                
                var dialogViewModel = await dialogService.CreateDialogWithFragmentOk("QuickActionDialog",
                                                                                     dialogFragment,
                                                                                     _ =>
                                                                                     {
                                                                                         return Task.CompletedTask;
                                                                                     },
                                                                                     new DialogOptionsModel()
                                                                                     {
                                                                                         FocusHandledByContentControls = true
                                                                                     });

                await dialogViewModel.Show();
            }
        }

        /// <summary>
        /// Subscribes once, while the token is null, to shared-data messages and runs the same
        /// handler immediately.
        /// </summary>
        public void ConfigureCheckAppUpdate()
        {
            if (_checkAppUpdateSubscriptionToken == null)
            {
                // When server data is initialized and CheckUpdateEveryNumberOfSeconds has a value,
                // the handler subscribes to AppUpdateIsAvailable and schedules the repeating
                // alarm. When either condition fails, it cancels any alarm. Exceptions are
                // swallowed.
                Action<SharedDataFromServerSetMessage> onSharedDataSet = _ =>
                                                                 {
                                                                     try
                                                                     {
                                                                         var globalStateService = Mvx.IoCProvider.Resolve<IGlobalStateService>();
                                                                         if (globalStateService != null &&
                                                                             globalStateService.IsDataFromServerInitialized)
                                                                         {
                                                                             if (globalStateService.CheckUpdateEveryNumberOfSeconds != null)
                                                                             {
                                                                                 _appUpdateIsAvailableSubscriptionToken =
                                                                                     ServiceLocator.Messenger.Subscribe<AppUpdateIsAvailable>(_ =>
                                                                                      {
                                                                                          // The message comes from CheckAppUpdate's background
                                                                                          // task, so the flag is set on the UI thread.
                                                                                          ServiceLocator.MainThreadSafeDispatcher
                                                                                                        .RunOnUIThread(() =>
                                                                                                                       {
                                                                                                                           ViewModel.IsUpdateAppVisible = true;
                                                                                                        
                                                                                                                           return Task.CompletedTask;
                                                                                                                       });
                                                                                      });
                                                                                 
                                                                                 _appUpdateBackgroundCheckIntent = new Intent(this, typeof(CheckAppUpdate));
                                                                                 // Request code 0 with the same explicit intent
                                                                                 // yields a matching PendingIntent each time, so
                                                                                 // AlarmManager replaces the existing alarm instead
                                                                                 // of adding another. API 23 and later use Immutable;
                                                                                 // older versions use UpdateCurrent.
                                                                                 _appUpdateBackgroundCheckPendingIntent = PendingIntent.GetBroadcast(
                                                                                  this,
                                                                                  0,
                                                                                  _appUpdateBackgroundCheckIntent,
                                                                                  OperatingSystem.IsAndroidVersionAtLeast(23) ? PendingIntentFlags.Immutable : PendingIntentFlags.UpdateCurrent);

                                                                                 var alarmManager = GetSystemService(AlarmService).JavaCast<AlarmManager>();

                                                                                 // The interval is in seconds and is converted to
                                                                                 // milliseconds. Example: 300 gives a first broadcast
                                                                                 // 300000 ms after now and then every 300000 ms.
                                                                                 // ElapsedRealtime counts time since boot and does
                                                                                 // not wake a sleeping device.
                                                                                 alarmManager?
                                                                                        .SetRepeating(
                                                                                                      AlarmType.ElapsedRealtime,
                                                                                                      SystemClock.ElapsedRealtime() + 1000 * globalStateService.CheckUpdateEveryNumberOfSeconds.Value,
                                                                                                      (long)(1000 * globalStateService.CheckUpdateEveryNumberOfSeconds.Value),
                                                                                                      _appUpdateBackgroundCheckPendingIntent);
                                                                             }
                                                                             else
                                                                             {
                                                                                 CancelAppUpdate();
                                                                             }    
                                                                         }
                                                                         else
                                                                         {
                                                                             CancelAppUpdate();
                                                                         }
                                                                     }
                                                                     catch
                                                                     {
                                                                         // ignored
                                                                     }
                                                                 };

                _checkAppUpdateSubscriptionToken = ServiceLocator.Messenger.Subscribe(onSharedDataSet);

                // OnStop cancelled the alarm and the shared data is usually set already: schedule from it again now
                onSharedDataSet(null);
            }
        }

        /// <summary>
        /// Cancels the repeating alarm if one was ever scheduled. The intent field is left set, so
        /// later calls try again, and cancellation errors are swallowed.
        /// </summary>
        public void CancelAppUpdate()
        {
            if (_appUpdateBackgroundCheckIntent != null)
            {
                try
                {
                    GetSystemService(AlarmService).JavaCast<AlarmManager>()?.Cancel(_appUpdateBackgroundCheckPendingIntent);
                }
                catch
                {
                    // ignored
                }
            }
        }

        #region Focused element border

        /// <summary>
        /// A Java.Lang.Object subclass implementing the Android global focus listener. It moves the
        /// shared highlight drawable from the view losing focus to the view gaining it. Views
        /// implementing ICustomFocusHighlight do not receive the highlight.
        /// </summary>
        private class FocusControlHighlightGlobalFocusChangeListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalFocusChangeListener
        {
            /// <summary>
            /// The single drawable shared by all views as they gain focus.
            /// </summary>
            private Drawable _highlight;

            public FocusControlHighlightGlobalFocusChangeListener(Drawable highlight)
            {
                _highlight = highlight;
            }
            
            public void OnGlobalFocusChanged(View oldFocus, View newFocus)
            {
                if (oldFocus != null)
                {
                    // Foreground on a View is available from API 23, so older versions use
                    // Background instead.
                    if (OperatingSystem.IsAndroidVersionAtLeast(23))
                    {
                        oldFocus.Foreground = null;
                    }
                    else
                    {
                        oldFocus.Background = null;
                    }
                }

                // A null new focus means focus left the tree, so only the old view is cleared.
                if (newFocus != null)
                {
                    if (newFocus is not ICustomFocusHighlight)
                    {
                        if (OperatingSystem.IsAndroidVersionAtLeast(23))
                        {
                            newFocus.Foreground = _highlight;
                        }
                        else
                        {
                            newFocus.Background = _highlight;
                        }
                    }
                }
            }
        }

        #endregion

        #region CheckAppUpdate

        /// <summary>
        /// Receiver for the alarm scheduled in ConfigureCheckAppUpdate. OnReceive hands the work to
        /// a background task and returns at once. The task resolves its services from the IoC
        /// container and asks the server for the latest version. It publishes AppUpdateIsAvailable
        /// when the response names a version to update to.
        /// </summary>
        [BroadcastReceiver(Enabled = true, Exported = true)]
        public class CheckAppUpdate : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                // Declared outside the task so both catch blocks can reach it; it stays null until
                // the task creates it, hence the null-conditional calls.
                Common.Infrastructure.Logger.ILoggerService<MainView> loggerService = null;
                
                try
                {
                    _ = Task.Run(async () =>
                    {
                        try
                        {
                            var appVersionService = Mvx.IoCProvider.Resolve<Common.Infrastructure.AppVersion.AppVersionService>();
                            var globalStateService = Mvx.IoCProvider.Resolve<IGlobalStateService>();
                            var httpApiClientFactory = Mvx.IoCProvider.Resolve<HttpApiClientFactory>();
                            var environmentOptions = Mvx.IoCProvider.Resolve<Microsoft.Extensions.Options.IOptions<Common.Infrastructure.Environment.EnvironmentOptions>>();
                    
                            loggerService = ServiceLocator.CreateLoggerService<MainView>();
                            loggerService.CreateEvent($"Checking for new version, current version is {appVersionService.GetVersion().ShortVersion}").LogInfo();
                            
                            // check update on every intent - app may be in idle
                            if (globalStateService != null &&
                                globalStateService.IsDataFromServerInitialized)
                            {
                                // The request is sent with the current app version, the
                                // environment parsed from the configured name, and false.
                                var responseResult = await httpApiClientFactory
                                                           .GetMobileApiNotAuthorizedClient(result =>
                                                                                            {
                                                                                                try
                                                                                                {
                                                                                                    // Marks the failed result as handled by this caller
                                                                                                    // and logs its error message as a warning;
                                                                                                    // exceptions in the handler are swallowed.
                                                                                                    result.ClientIsErrorHandled = true;
                                                                                                    
                                                                                                    loggerService.CreateEvent($"Check for update error: {result.ErrorMessage}").LogWarning();
                                                                                                }
                                                                                                catch
                                                                                                {
                                                                                                    // ignored
                                                                                                }
                                                                                            })
                                                           .Execute(new GetLatestVersionRequest(
                                                                                                appVersionService.GetVersion(),
                                                                                                EnvironmentName.ParseEnvironment(environmentOptions.Value.Name),
                                                                                                false));
                                
                                // Only a successful response that carries a VersionToUpdate
                                // publishes the message, with this receiver as sender.
                                if (responseResult.Success)
                                {
                                    if (responseResult.ResponseData?.VersionToUpdate != null)
                                    {
                                        ServiceLocator.Messenger.Publish(new AppUpdateIsAvailable(this, responseResult.ResponseData.VersionToUpdate));
                                    }
                                }
                            }
                        }
                        catch(Exception ex)
                        {
                            loggerService?.CreateEvent($"CheckUpdate" ).AddException(ex).LogWarning();
                        }
                    }).LogExceptionIfAny(() => ServiceLocator.CreateLoggerService<MainView>());
                }
                catch(Exception ex)
                {
                    loggerService?.CreateEvent($"OnReceive").AddException(ex).LogWarning();
                }
            }
        }

        #endregion
        
        /// <summary>
        /// Registered dynamically in OnResume with the scanner intent filter; every intent it
        /// receives is wrapped in IntentModelModel and passed to the scanner intent service.
        /// </summary>
        [BroadcastReceiver(Enabled = true, Exported = true)]
        public class BarcodeScannerIntentBroadcastReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                Mvx.IoCProvider
                   .Resolve<Core.Infrastructure.Scanner.IBarcodeScannerIntentService>()
                  .HandleIntent(new IntentModelModel(intent));
            }
        }

        /// <summary>
        /// Static, so it survives activity recreation within a process and is false only in a new
        /// process.
        /// </summary>
        private static bool _initialized;

        /// <summary>
        /// Message published by CheckAppUpdate when the server reports a newer version; the
        /// subscription made in ConfigureCheckAppUpdate reacts by setting IsUpdateAppVisible.
        /// </summary>
        public class AppUpdateIsAvailable : MvxMessage
        {
            public AppUpdateIsAvailable(object sender, VersionToUpdateModel versionToUpdateModel) : base(sender)
            {
                VersionToUpdateModel = versionToUpdateModel;
            }

            public VersionToUpdateModel VersionToUpdateModel { get; }
        }
        
        #region Focus and restart handling

        /// <summary>
        /// Attaches the focus highlight listener to the content frame and sets up its focusability.
        /// A GlobalFocusLayoutListener is then added for later layout passes. It does nothing when
        /// content_frame is not found.
        /// </summary>
        private void ConfigureFocusedElementHighlight()
        {
            var layout    = FindViewById<ViewGroup>(Resource.Id.content_frame);
            // Loaded once and handed to the listener, so every focused view shows the same
            // drawable.
            var highlight = AndroidX.Core.Content.ContextCompat.GetDrawable(this, Resource.Drawable.VectorFocusedElement);

            if (layout != null)
            {
                layout.ViewTreeObserver?.AddOnGlobalFocusChangeListener(new FocusControlHighlightGlobalFocusChangeListener(highlight));
            }

            if (layout != null)
            {
                // bug -> scanner views -> it steal focus always when scanning -> need to revert focusability to FocusableInTouchMode
                // initial configuration
                GlobalFocusManager.ConfigureViewHierarchyFocusability(layout);    
                
                // bind GlobalLayoutListener to layout
                layout.ViewTreeObserver?.AddOnGlobalLayoutListener(new GlobalFocusLayoutListener(layout));    
            }
        }
        
        /// <summary>
        /// Returns true for any non-null bundle. Otherwise it tests the LaunchedFromHistory bit of
        /// the launch intent's flags. Example: flags NewTask | LaunchedFromHistory, masked with
        /// LaunchedFromHistory, equal that flag, so the result is true. A null intent counts as no
        /// flags.
        /// </summary>
        private bool ShouldStartFreshAfterRestoreFromBundle(Bundle? savedInstanceState)
        {
            // if server app was restarted, bundle was set to this activity
            if (savedInstanceState != null)
            {
                return true;
            }

            var intentFlags = Intent?.Flags ?? 0;
            
            return (intentFlags & ActivityFlags.LaunchedFromHistory) == ActivityFlags.LaunchedFromHistory;
        }

        /// <summary>
        /// NewTask with ClearTask makes the splash screen the root of a cleared task, removing the
        /// activities already in it. Finish then ends this activity.
        /// </summary>
        private void StartFresh()
        {
            var intent = new Intent(this, typeof(SplashScreen.SplashScreen));
            intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            StartActivity(intent);
            Finish();
        }
        
        /// <summary>
        /// Passes the intent, which may be null, to the admin SSO intent handler service and awaits
        /// its result handling.
        /// </summary>
        private async Task HandleAdminSsoIntent(Intent? intent)
        {
            var adminSsoIntentHandlerService = Mvx.IoCProvider.Resolve<AdminSsoIntentHandlerService>();
            
            await adminSsoIntentHandlerService.HandleAdminSsoIntentResult(intent);
        }
        
        #endregion
    }
}
