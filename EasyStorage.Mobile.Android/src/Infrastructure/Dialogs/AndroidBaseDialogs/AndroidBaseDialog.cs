/*
 * Builds a full-window Android dialog from a shared layout, into which callers place content, a
 * title, header, footer and action buttons. Content views are added straight away on the UI
 * thread. Buttons are only recorded by AddButton and turned into controls on the first Show, so
 * buttons added after that never appear. Show and the dismissal path share a lock-guarded
 * visibility flag, so repeated shows or dismissals each do their work once. On every show the
 * dialog listens for scanned barcodes from key input and from the messenger, routing each scan to
 * a button whose label it contains or to the options' scan handler, and sounding an alarm when
 * nothing handles it. Dismissal, from Dismiss or from the window stopping, drops the messenger
 * subscription, releases the dialog from the dialog service and completes the task from
 * GetOnDismissTask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Interop;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Mobile.Android.Modules.Other.ActionButtonControlView;
using EasyStorage.Mobile.Core.Infrastructure.Audio;
using EasyStorage.Mobile.Core.Infrastructure.Controls;
using EasyStorage.Mobile.Core.Infrastructure.Device;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Dimensions;
using EasyStorage.Mobile.Core.Infrastructure.Dispatchers;
using EasyStorage.Mobile.Core.Infrastructure.Enums;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using EasyStorage.Mobile.Core.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Android.Infrastructure.Scanner;
using EasyStorage.Mobile.Core.Infrastructure.Scanner;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using Exception = System.Exception;
using View = Android.Views.View;

namespace EasyStorage.Mobile.Android.Infrastructure.Dialogs.AndroidBaseDialogs;

public sealed class AndroidBaseDialog : Dialog
{
    /// <summary>
    /// Used by the runtime to wrap an existing Java object; none of the service fields are set on
    /// this path.
    /// </summary>
    public AndroidBaseDialog(nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

    #region Private properties

    private readonly IDialogModel _wrapper;
    /// <summary>
    /// Button definitions gathered by AddButton; they become controls only in ConfigureButtons and
    /// are also searched when a barcode is scanned.
    /// </summary>
    private readonly List<ButtonModel> _buttons = new();
    private readonly ILoggerServiceBase _loggerService;
    private readonly IDeviceTypeService _deviceTypeService;
    private readonly ILocalizationService _localizationService;
    private readonly IDeviceDimensionService _deviceDimensionService;
    private readonly IMainThreadSafeDispatcher _mainThreadSafeDispatcher;
    private readonly IAudioService _audioService;
    private readonly LoggerLastUserActionsService _loggerLastUserActionsService;

    /// <summary>
    /// When null, ConfigureOptions does nothing, so no title, header or footer is added and the
    /// cancelable setting is left as the base dialog has it.
    /// </summary>
    private readonly DialogOptionsModel? _options;
    /// <summary>
    /// Scan handler rebuilt on each Show and shared by the key listener and the messenger
    /// subscription.
    /// </summary>
    private Func<IDialogModel, string, Task>? _onBarcodeScannedAction;
    private MvxSubscriptionToken? _barcodeScannedSubscriptionToken;

    /// <summary>
    /// _lock guards only _barcodeScanInProgress and _dismissLock guards _isVisible, so scan
    /// handling and dismissal never wait on the same lock.
    /// </summary>
    private readonly Lock _lock = new();
    private readonly Lock _dismissLock = new();
    private TaskCompletionSource _taskCompletionSource = new();
    /// <summary>
    /// Set while one scan is being handled; scans arriving meanwhile are dropped, not queued.
    /// </summary>
    private bool _barcodeScanInProgress; 
    /// <summary>
    /// Set after the first Show has configured options and buttons, so later shows do not add those
    /// views again.
    /// </summary>
    private bool _isConfigured;
    /// <summary>
    /// True from a Show until the next dismissal; Show and CompleteDismissal both check it so each
    /// acts once.
    /// </summary>
    private bool _isVisible;

    #endregion

    #region Constructors

    public AndroidBaseDialog(
        Context context,
        IDialogModel wrapper,
        ILoggerServiceBase loggerService,
        IDeviceTypeService deviceTypeService,
        ILocalizationService localizationService,
        IDeviceDimensionService deviceDimensionService,
        IMainThreadSafeDispatcher mainThreadSafeDispatcher,
        IAudioService audioService,
        LoggerLastUserActionsService loggerLastUserActionsService,
        DialogOptionsModel? options = null
    ) : base(context)
    {
        _wrapper = wrapper;
        _loggerService = loggerService;
        _deviceTypeService = deviceTypeService;
        _localizationService = localizationService;
        _deviceDimensionService = deviceDimensionService;
        _mainThreadSafeDispatcher = mainThreadSafeDispatcher;
        _audioService = audioService;
        _loggerLastUserActionsService = loggerLastUserActionsService;
        _options = options;

        // The layout must be in place before any container getter runs, because each looks up its
        // LinearLayout in it with a null-forgiving cast.
        SetContentView(Resource.Layout.base_dialog_layout);
        SetWindowStyle();
    }

    #endregion

    public void AddContentView(View contentView, bool wrapInScrollView)
    {
        // Runs on the UI thread because it touches views; content goes in at index 0, so each
        // later call places its view above earlier ones.
        _mainThreadSafeDispatcher.RunOnUIThread(() =>
        {
            var container = GetContentViewContainer();
            container.Visibility = ViewStates.Visible;

            // With wrapping, the scroll view fills its viewport, so short content stretches to the
            // container height while long content scrolls.
            if (wrapInScrollView)
            {
                var scrollView = new ScrollView(Context)
                {
                    LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
                    FillViewport = true
                };

                scrollView.AddView(contentView);
                container.AddView(scrollView, 0);
            }
            else
            {
                container.AddView(contentView, 0);
            }

            return Task.CompletedTask;
        });
    }

    public void AddButton(int textResourceId, Func<Task> action, ButtonTypeEnum buttonType)
    {
        // The label is looked up at the time of the call, so a later language change does not
        // relabel the button.
        AddButton(_localizationService.GetString(textResourceId), action, buttonType);
    }

    public void AddButton(string text, Func<Task> action, ButtonTypeEnum buttonType)
    {
        // Only records the button; no control exists until the first Show runs ConfigureButtons.
        _buttons.Add(new ButtonModel(text, action, buttonType));
    }

    public override void Show()
    {
        // The navigation entry is written even when the dialog is already visible and the work
        // below does nothing.
        _loggerLastUserActionsService.AddNavigation("Dialog show", _wrapper.DialogId);

        _mainThreadSafeDispatcher.RunOnUIThread(() =>
        {
            using (_dismissLock.EnterScope())
            {
                // A second Show while visible is ignored, so listeners are not subscribed twice.
                if (!_isVisible)
                {
                    _isVisible = true;

                    if (!_isConfigured)
                    {
                        // Options are applied before buttons, and both only once per dialog
                        // instance.
                        ConfigureOptions();
                        ConfigureButtons();
                        _isConfigured = true;
                    }

                    // Listeners are rebuilt on every show because each dismissal disposes the
                    // messenger subscription.
                    ConfigureBarcodeScannedListeners();
                    
                    base.Show();
                }
            }
            
            return Task.CompletedTask;
        });
    }

    public override void Dismiss()
    {
        // Dismiss and OnStop share one path; whichever runs first while visible does the cleanup.
        CompleteDismissal(dismissWindow: true);
    }

    protected override void OnStop()
    {
        base.OnStop();
        // When the window stops without Dismiss, cleanup still runs, but the window is not
        // dismissed again and no hide entry is logged.
        CompleteDismissal(dismissWindow: false);
    }

    private void CompleteDismissal(bool dismissWindow)
    {
        using (_dismissLock.EnterScope())
        {
            // Returning here makes repeat dismissals a no-op, so the service release and task
            // completion happen once per show.
            if (!_isVisible)
            {
                return;
            }

            // The flag is cleared under the lock, but the work below runs outside it, so no lock
            // is held while calling into Android or other services.
            _isVisible = false;
        }

        try
        {
            if (dismissWindow)
            {
                _loggerLastUserActionsService.AddNavigation("Dialog hide", _wrapper.DialogId);

                // Only a window whose decor view is still attached is dismissed; a detached one is
                // skipped.
                if (Window?.DecorView?.IsAttachedToWindow == true)
                {
                    base.Dismiss();
                }
            }
        }
        finally
        {
            // The finally block runs this cleanup even if base.Dismiss throws; TrySetResult makes
            // a repeated completion harmless.
            DisposeBarcodeScannedListeners();
            (_wrapper as DialogBase)?.ReleaseDialogFromDialogService();
            _taskCompletionSource.TrySetResult();
        }
    }

    private void ConfigureOptions()
    {
        // Without options, none of the title, header, footer or cancel settings are applied.
        if (_options != null)
        {
            SetTitle();
            SetHeaderAndFooter();
            SetCancellable();
        }
    }

    private void ConfigureButtons()
    {
        foreach (var button in _buttons)
        {
            // Each click lambda captures its own button.
            var localScopedButton = button;

            // Set inside the loop, so the buttons container becomes visible only when at least one
            // button exists.
            GetButtonsViewContainer().Visibility = ViewStates.Visible;
            var buttonsLayout = GetButtonsViewContainerLayout();

            var actionButtonControl = new ActionButtonControl(Context, null!)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent),
                ButtonSize = ActionButtonControl.ButtonSizeEnum.Small,
                ButtonType = localScopedButton.ButtonType,
                Text = localScopedButton.Text,
                Click = new MvxAsyncCommand(async () =>
                {
                    try
                    {
                        await localScopedButton.Action();
                    }
                    catch (Exception e)
                    {
                        // A failing action is logged and swallowed, so its exception never escapes
                        // the command.
                        _loggerService.CreateEvent(FormattableStringFactory.Create("Close dialog error")).AddException(e).LogError();
                    }
                })
            };

            if (button.ButtonType == ButtonTypeEnum.Normal)
            {
                // Normal buttons request focus unless the options say content controls handle
                // focus; null options count as not handled.
                if (_options?.FocusHandledByContentControls != true)
                {
                    actionButtonControl.RequestFocus();
                }
            }

            buttonsLayout.AddView(actionButtonControl);
        }
    }

    private void SetCancellable()
    {
        // A null IsCancellable makes the dialog non-cancelable.
        SetCancelable(_options?.IsCancellable ?? false);
    }

    private void SetTitle()
    {
        // A null, empty or whitespace title adds no title view and leaves the title container as
        // the layout defines it.
        if (!string.IsNullOrWhiteSpace(_options?.Title))
        {
            var titleView = new TextView(Context) { LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent) };
            // The same d2 dimension, in pixels, pads all four sides of the title.
            var paddingPx = Context.Resources.GetDimensionPixelSize(Resource.Dimension.d2);
            titleView.SetPadding(paddingPx, paddingPx, paddingPx, paddingPx);

            titleView.Text = _options.Title;
            AddTitleView(titleView);
        }
    }

    private void SetHeaderAndFooter()
    {
        // Header and footer are added only when the options hold Android views; other objects are
        // ignored.
        if (_options?.HeaderView is View headerView)
        {
            AddHeaderView(headerView);
        }

        if (_options?.FooterView is View footerView)
        {
            AddFooterView(footerView);
        }
    }

    private LinearLayout GetContentViewContainer()
    {
        return FindViewById<LinearLayout>(Resource.Id.base_dialog_content_container)!;
    }

    private void AddTitleView(View titleView)
    {
        var container = GetTitleViewContainer();
        // Inserted at index 0, so the title sits above anything already in its container.
        container.AddView(titleView, 0);
        container.Visibility = ViewStates.Visible;
    }

    private LinearLayout GetTitleViewContainer()
    {
        return FindViewById<LinearLayout>(Resource.Id.base_dialog_title_container)!;
    }

    private void AddHeaderView(View headerView)
    {
        var container = GetHeaderViewContainer();
        container.AddView(headerView, 0);
        container.Visibility = ViewStates.Visible;
    }

    private LinearLayout GetHeaderViewContainer()
    {
        return FindViewById<LinearLayout>(Resource.Id.base_dialog_header_container)!;
    }

    private void AddFooterView(View footerView)
    {
        var container = GetFooterViewContainer();
        // Appended at the end, unlike the title and header, which go in first.
        container.AddView(footerView);
        container.Visibility = ViewStates.Visible;
    }

    private LinearLayout GetFooterViewContainer()
    {
        return FindViewById<LinearLayout>(Resource.Id.base_dialog_footer_container)!;
    }

    private LinearLayout GetButtonsViewContainer()
    {
        return FindViewById<LinearLayout>(Resource.Id.base_dialog_buttons)!;
    }

    private LinearLayout GetButtonsViewContainerLayout()
    {
        return FindViewById<LinearLayout>(Resource.Id.base_dialog_buttons_layout)!;
    }

    private void SetWindowStyle()
    {
        // https://stackoverflow.com/questions/12042859/how-to-change-alertdialog-width-and-height
        // https://stackoverflow.com/questions/3743844/alertdialog-with-almost-fullscreen-width-and-complete-height-of-current-configur/66289855#66289855
        // https://github.com/xamarin/monodroid-samples/tree/3499a1bfc350f2866dafd15a34541eda21c22167/android4/UI/JavaXml/Dialogs/Resources/layout

        if (Window != null)
        {
            // Needs to be set so it covers the background of the app. Otherwise, it just gets modal popup. Touches, backgrounds and other stuff are then in action.

            Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            // Overrides the MatchParent layout just set; if no window manager is found, the
            // full-window layout stays.
            SetWindowDimensions(Window);

            if (Window.DecorView.Background != null)
            {
                // An alpha of 0 hides the default decor background, so only the layout's own views
                // draw.
                Window.DecorView.Background.Alpha = 0; // 0 - 255
            }
        }
    }
    
    private void SetWindowDimensions(Window window)
    {
        var manager = Context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
        
        if (manager != null)
        {
            int intWidth;

            // API 30 and later read the current window bounds; older versions read the default
            // display's metrics.
            if (OperatingSystem.IsAndroidVersionAtLeast(30))
            {
                // OS version is equal to 30 (Android 11) or higher.
                // https://issuetracker.google.com/issues/324603026 - The new WM Jetpack API WindowMetrics interface exposes the size of the window area.
                // https://stackoverflow.com/questions/58924189/kotlin-display-getsize-should-be-replaced-with-window-metrics-for-api-level-30
                // https://developer.android.com/reference/android/view/WindowMetrics
                var windowBounds = manager.CurrentWindowMetrics.Bounds;
                intWidth = windowBounds.Width();
            }
            else
            {
                // OS version is lower than 30 (Pie, Oreo).
                // https://github.com/MicrosoftDocs/xamarin-monodroid/blob/main/android/user-interface/dialogs.md#position

                DisplayMetrics outMetrics = new DisplayMetrics();

                // Without a default display the metrics stay empty, so the width used below is 0.
                if (manager.DefaultDisplay != null)
                {
                    manager.DefaultDisplay.GetMetrics(outMetrics);
                }

                intWidth = outMetrics.WidthPixels;
            }

            // TiltaScanner devices get the full width; others get 70%, e.g. 1080 px becomes 756
            // px. Height always wraps the content.
            if (_deviceTypeService.DeviceType == DeviceTypeEnum.TiltaScanner)
            {
                window.SetLayout(intWidth, ViewGroup.LayoutParams.WrapContent);
            }
            else
            {
                window.SetLayout((int)(intWidth * 0.7), ViewGroup.LayoutParams.WrapContent);
            }
        }
    }

    private void ConfigureBarcodeScannedListeners()
    {
        // Handles one scanned string for the dialog model: a matching button first, then the
        // options' scan handler, then the alarm.
        _onBarcodeScannedAction = new Func<IDialogModel, string, Task>(async (model, s) =>
        {
            using (_lock.EnterScope())
            {
                // A scan arriving while another is handled is discarded.
                if (_barcodeScanInProgress)
                {
                    return;
                }

                _barcodeScanInProgress = true;
            }

            try
            {
                var handled = false;

                // Trigger the button's Click if its text matches the scan
                var foundedButton = _buttons?.FirstOrDefault(b => b?.Text != null && s?.ToLower().Contains(b.Text.ToLower()) is true);
                if (foundedButton is { Action: not null })
                {
                    // The action runs directly, not through the button's command, so its
                    // exceptions are not logged here; the finally block still clears the flag.
                    await foundedButton.Action();
                    handled = true;
                }

                else if (_options?.OnBarcodeScannedAction != null) // If no button matches, run the main scan action
                {
                    // The options handler reports whether it used the scan; false counts as
                    // unhandled.
                    handled = await _options.OnBarcodeScannedAction(model, s);
                }

                if (!handled)
                {
                    // The alarm sounds when no button matched and either no scan handler exists or
                    // it returned false.
                    _audioService.PlayDangerAlarmShort();
                }
            }
            finally
            {
                using (_lock.EnterScope())
                {
                    // Cleared even after an exception, so the next scan is accepted.
                    _barcodeScanInProgress = false;
                }
            }
        });

        // Key input is routed to the same handler; this listener is replaced on each show.
        SetOnKeyListener(new HandleScannedTextOnKeyListener(_wrapper, _onBarcodeScannedAction));

        // Messenger scans call the same handler without awaiting it; the token is kept so
        // dismissal can unsubscribe.
        _barcodeScannedSubscriptionToken = ServiceLocator.Messenger.Subscribe<BarcodeScannedMessage>(b => { _onBarcodeScannedAction(_wrapper, b.Barcode); });
    }

    private void DisposeBarcodeScannedListeners()
    {
        // Only the messenger subscription is released; the key listener stays until the next Show
        // replaces it.
        _barcodeScannedSubscriptionToken.DisposeIfNotNull();
    }

    public Task GetOnDismissTask()
    {
        // Each call replaces the completion source, so only the task from the latest call is
        // completed by the next dismissal; its continuations run asynchronously rather than inline
        // in CompleteDismissal.
        _taskCompletionSource = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        return _taskCompletionSource.Task;
    }

    public void MakeDialogDisabledAndShowProgressBar()
    {
        // Outside taps no longer cancel; footer and buttons become invisible but keep their space,
        // and the loading progress container is shown.
        SetCanceledOnTouchOutside(false);

        GetFooterViewContainer().Visibility = ViewStates.Invisible;
        GetButtonsViewContainer().Visibility = ViewStates.Invisible;
        FindViewById<LinearLayout>(Resource.Id.base_dialog_loading_progress_container)!.Visibility = ViewStates.Visible;
    }

    /// <summary>
    /// Immutable label, action and type of one button; Text is also what scans are matched against.
    /// </summary>
    public class ButtonModel
    {
        public string Text { get; }
        public Func<Task> Action { get; }
        public ButtonTypeEnum ButtonType { get; }

        public ButtonModel(string text, Func<Task> action, ButtonTypeEnum buttonType)
        {
            Text = text;
            Action = action;
            ButtonType = buttonType;
        }
    }
}
