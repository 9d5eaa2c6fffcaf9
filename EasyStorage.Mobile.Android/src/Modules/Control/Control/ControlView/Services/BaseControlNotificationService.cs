/*
 * Base for the Android services that show control notifications. The constructor stores the
 * injected services and reads the popup duration once from persisted settings.
 * NotifyNotMatchedProduct plays a short alarm and builds a toast view from a layout on the current
 * top activity, filled with the product's amount, code and barcode. It then shows that view and
 * publishes a ProductNotMatchedScannedMessage on the UI thread. LoadImage lets derived services
 * set a carrier icon from a drawable found by name.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Media;
using Android.Widget;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.Audio;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Dispatchers;
using EasyStorage.Mobile.Core.Infrastructure.Http;
using EasyStorage.Mobile.Core.Infrastructure.Notification;
using EasyStorage.Mobile.Core.Infrastructure.Settings;
using EasyStorage.Mobile.Core.Models.Notifications.Control;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using MvvmCross;
using MvvmCross.Platforms.Android;
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Services;

public abstract class BaseControlNotificationService
{
    protected ILoggerServiceBase LoggerService { get; set; }
    protected IDialogService DialogService { get; set; }
    protected ICustomToastService CustomToastService { get; set; }
    protected IAudioService AudioService { get; set; }
    protected IMvxMessenger Messenger { get; set; }
    protected IMainThreadSafeDispatcher MainThreadSafeDispatcher { get; set; }
    protected HttpApiClientFactory HttpApiClientFactory { get; set; }
    /// <summary>
    /// Read from settings and multiplied by 1000 when passed to ShowCustomView, so a setting of 3
    /// gives 3000.
    /// </summary>
    protected int ControlPopupDuration { get; set; }
 
    #region Constructors

    protected BaseControlNotificationService(ILoggerServiceBase loggerService, IDialogService dialogService, IPersistentSettingsService persistentSettingsService,
        ICustomToastService customToastService, IAudioService audioService, IMvxMessenger messenger, IMainThreadSafeDispatcher mainThreadSafeDispatcher, HttpApiClientFactory httpApiClientFactory)
    {
        LoggerService = loggerService;
        DialogService = dialogService;
        CustomToastService = customToastService;
        AudioService = audioService;
        Messenger = messenger;
        MainThreadSafeDispatcher = mainThreadSafeDispatcher;
        HttpApiClientFactory = httpApiClientFactory;
        
        // Settings are read only here, so a later change to the popup duration does not reach an
        // existing instance.
        var settings = persistentSettingsService.GetSettings();
        ControlPopupDuration = settings.ControlPopupDuration;
    }

    #endregion Constructors

    #region Public Methods

    public void NotifyNotMatchedProduct(NotMatchedProductNotificationModel model)
    {
        // The alarm plays before the activity check, so it sounds even when no toast can be shown.
        AudioService.PlayDangerAlarmShort();

        var currentActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>();
        // With no top activity, no toast is shown and no ProductNotMatchedScannedMessage is
        // published.
        if (currentActivity.Activity is not null)
        {
            var view = currentActivity.Activity.LayoutInflater.Inflate(Resource.Layout.module_control_toast_scanned_message_not_recognized, null);
            if (view is not null)
            {
                var txtBarcodeData = view.FindViewById<TextView>(Resource.Id.toast_txtChangeTitle);
                if (txtBarcodeData is not null)
                {
                    // For example, amount 2, code A1 and barcode 590 give "2 x A1 (590)".
                    txtBarcodeData.Text = $"{model.Amount} x {model.ProductCode} ({model.ProductBarcode})";
                }
            }

            // Showing the view and publishing the message both happen inside the dispatcher
            // callback. The callback returns a completed task because the dispatcher expects a
            // Task.
            MainThreadSafeDispatcher.RunOnUIThread(() =>
            {
                CustomToastService.ShowCustomView(view, ControlPopupDuration * 1000);
                
                Messenger.Publish(new ProductNotMatchedScannedMessage(this));
                return Task.CompletedTask;
            });
        }
    }
    
    #endregion Public Methods
    
    #region Privates Methods
    
    protected void LoadImage(Activity context, ImageView carrierIcon, string iconName)
    {
        try
        {
            var resources = context.Resources;
            if (resources is not null)
            {
                // The resource name is the prefix plus the lowercased file name without its
                // extension, so "Fast.PNG" looks up the drawable "module_dispatch_carrier_fast".
                var resourceId = resources.GetIdentifier("module_dispatch_carrier_" + Path.GetFileNameWithoutExtension(iconName).ToLower(), "drawable", context.PackageName);
                carrierIcon.SetImageResource(resourceId);
            }
        }
        catch (Exception ex)
        {
            // Any exception is logged and swallowed, and the icon is left as it was.
            LoggerService.CreateEvent($"{ex.Message}").AddException(ex).LogError();
        }
    }

    #endregion Privates Methods
}
