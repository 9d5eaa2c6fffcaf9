/*
 * Shows a date-picking dialog built on AndroidBaseDialog. CreateAndroidDialogInstance sizes the
 * dialog window from the screen width and picks a scale factor. Show then builds a DatePicker into
 * the dialog before continuing to the base Show. The scale factor is the state these two steps
 * share: it enlarges the picker on screens at least 600dp wide and adds container padding so the
 * enlarged picker has room. Picking a day passes the date to the callback and hides the dialog,
 * while a change of the year alone keeps the dialog open.
 */
using Android.App;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Mobile.Android.Infrastructure.Dialogs.AndroidBaseDialogs;
using EasyStorage.Mobile.Core.Infrastructure.Audio;
using EasyStorage.Mobile.Core.Infrastructure.Device;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Dimensions;
using EasyStorage.Mobile.Core.Infrastructure.Dispatchers;
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using EasyStorage.Mobile.Core.Infrastructure.Logger;
using MvvmCross.Platforms.Android;
using System;
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Android.Infrastructure.Dialogs;

public class DialogDatePicker : DialogBase
{
    private readonly ILoggerServiceBase _loggerService;
    private readonly IDeviceTypeService _deviceTypeService;
    private readonly ILocalizationService _localizationService;
    private readonly IDeviceDimensionService _deviceDimensionService;
    private readonly IMvxAndroidCurrentTopActivity _mvxAndroidCurrentTopActivity;
    private readonly IAudioService _audioService;
    private readonly IMainThreadSafeDispatcher _mainThreadSafeDispatcher;
    private readonly LoggerLastUserActionsService _loggerLastUserActionsService;
    /// <summary>
    /// Initial date of the picker; its year, month and day also seed the previous-value tracking in
    /// the change listener.
    /// </summary>
    private readonly DateTime _currentDate;
    /// <summary>
    /// Optional lower bound, applied by SetDateConstraints at day precision; the upper bound below
    /// works the same way.
    /// </summary>
    private readonly DateTime? _minDate;
    private readonly DateTime? _maxDate;
    /// <summary>
    /// Receives the chosen date at midnight; when null, a choice only hides the dialog.
    /// </summary>
    private readonly Action<DateTime> _onDateSelected;
    private readonly DialogOptionsModel _options;

    private DatePicker _datePicker;
    /// <summary>
    /// Written by CreateAndroidDialogInstance (1.2 on large screens, 1.0 otherwise) and read when
    /// the picker is built; stays 1.0 if the window sizing step never ran.
    /// </summary>
    private float _scaleFactor = 1.0f;

    public DialogDatePicker(
        string dialogId,
        ILoggerServiceBase loggerService,
        IDeviceTypeService deviceTypeService,
        ILocalizationService localizationService,
        IDeviceDimensionService deviceDimensionService,
        IMvxAndroidCurrentTopActivity mvxAndroidCurrentTopActivity,
        IAudioService audioService,
        IDialogService dialogService,
        IMainThreadSafeDispatcher mainThreadSafeDispatcher,
        LoggerLastUserActionsService loggerLastUserActionsService,
        DateTime currentDate,
        DateTime? minDate,
        DateTime? maxDate,
        Action<DateTime> onDateSelected,
        DialogOptionsModel options = null
    ) : base(dialogId, dialogService, mainThreadSafeDispatcher)
    {
        _loggerService = loggerService;
        _deviceTypeService = deviceTypeService;
        _localizationService = localizationService;
        _deviceDimensionService = deviceDimensionService;
        _mvxAndroidCurrentTopActivity = mvxAndroidCurrentTopActivity;
        _audioService = audioService;
        _mainThreadSafeDispatcher = mainThreadSafeDispatcher;
        _loggerLastUserActionsService = loggerLastUserActionsService;
        _currentDate = currentDate;
        _minDate = minDate;
        _maxDate = maxDate;
        _onDateSelected = onDateSelected;
        _options = options;
    }

    protected override AndroidBaseDialog CreateAndroidDialogInstance()
    {
        var dialog = new AndroidBaseDialog(_mvxAndroidCurrentTopActivity.Activity, this, _loggerService, _deviceTypeService, _localizationService, _deviceDimensionService, _mainThreadSafeDispatcher, _audioService, _loggerLastUserActionsService, _options);

        // Sizing is skipped when there is no window or no window manager; the dialog then keeps
        // its default layout and the scale factor is left unchanged.
        if (dialog.Window != null)
        {
            var windowManager = _mvxAndroidCurrentTopActivity.Activity?.WindowManager;
            if (windowManager != null)
            {
                int screenWidthPx;
                float density;

                // API 30 and later read the width from the current window metrics and density from
                // the activity resources; older versions read both from the default display
                // metrics.
                if (OperatingSystem.IsAndroidVersionAtLeast(30))
                {
                    var bounds = windowManager.CurrentWindowMetrics.Bounds;
                    screenWidthPx = bounds.Width();
                    var resources = _mvxAndroidCurrentTopActivity.Activity.Resources;
                    var displayMetrics = resources.DisplayMetrics;
                    density = displayMetrics.Density;
                }
                else
                {
                    var displayMetrics = new DisplayMetrics();
                    windowManager.DefaultDisplay?.GetMetrics(displayMetrics);
                    screenWidthPx = displayMetrics.WidthPixels;
                    density = displayMetrics.Density;
                }

                // A 16dp margin on each side, converted to pixels; density 2.0 gives 32px, so a
                // 1080px screen leaves 1016px available.
                int marginPx = (int)(16f * density);
                int availableWidthPx = screenWidthPx - (marginPx * 2);

                var screenWidthDp = screenWidthPx / density;
                // 600dp separates the two size classes; 1080px at density 2.0 is 540dp and counts
                // as small.
                var isLargeScreen = screenWidthDp >= 600;

                int idealWidthPx, maxWidthPx;

                if (isLargeScreen)
                {
                    idealWidthPx = (int)(480f * density);     
                    // On large screens the cap is 85% of the screen width, but never more than
                    // 720dp.
                    maxWidthPx = (int)(Math.Min(720, screenWidthDp * 0.85) * density);  
                    _scaleFactor = 1.2f;
                }
                else
                {
                    idealWidthPx = (int)(320f * density);     
                    maxWidthPx = (int)(420f * density);        
                    _scaleFactor = 1.0f;
                }

                // The available width is capped by the maximum, then raised to the ideal width, so
                // the ideal width wins even when it exceeds the margin-adjusted width. At density
                // 2.0 and 1080px: min(1016, 840) = 840, then max(840, 640) = 840px. At density 2.0
                // and 1600px (800dp), the maximum is min(720, 680)dp = 1360px: min(1536, 1360) =
                // 1360, then max(1360, 960) = 1360px.
                int finalWidthPx = Math.Min(availableWidthPx, maxWidthPx);
                finalWidthPx = Math.Max(finalWidthPx, idealWidthPx);

                // Nastav width
                dialog.Window.SetLayout(finalWidthPx, ViewGroup.LayoutParams.WrapContent);

                // Attributes are read, changed and assigned back so that the window applies
                // centered gravity with no horizontal margin.
                var layoutParams = dialog.Window.Attributes;
                layoutParams.Gravity = GravityFlags.Center;
                layoutParams.HorizontalMargin = 0f;
                dialog.Window.Attributes = layoutParams;
            }
        }

        return dialog;
    }

    public override async Task<Task> Show()
    {
        // The picker is added to the dialog before the base Show runs, so it is in place when the
        // dialog appears.
        await ConfigureDatePicker();
        return await base.Show();
    }

    private async Task ConfigureDatePicker()
    {
        var activity = _mvxAndroidCurrentTopActivity.Activity;
        // With no usable activity, nothing is added to the dialog, and Show still continues to the
        // base Show.
        if (activity == null || activity.IsFinishing || activity.IsDestroyed)
        {
            return;
        }

        // The dialog instance is fetched before _scaleFactor is read below; its context is wrapped
        // in the date picker style.
        var dialog = await GetDialogInstance();
        var context = new ContextThemeWrapper(dialog.Context, Resource.Style.CustomDatePickerDialog);
     
        // ScaleX and ScaleY enlarge only the drawing, not the measured size, so the container
        // below disables clipping and adds padding when the picker is scaled.
        _datePicker = new DatePicker(context)
        {
            LayoutParameters = new LinearLayout.LayoutParams(
                ViewGroup.LayoutParams.WrapContent,
                ViewGroup.LayoutParams.WrapContent)
            {
                Gravity = GravityFlags.CenterHorizontal
            },
            ScaleX = _scaleFactor,
            ScaleY = _scaleFactor,
        };

        // Bounds are set on the new picker before Init sets its initial date.
        SetDateConstraints();

        // Previous year, zero-based month and day; the listener captures them and updates them on
        // every callback, so each call is compared with the one before.
        var lastYear = _currentDate.Year;
        var lastMonth = _currentDate.Month - 1;
        var lastDay = _currentDate.Day;

        // Android months are zero-based, hence Month - 1 here and month + 1 when the result is
        // built.
        _datePicker.Init(
            _currentDate.Year,
            _currentDate.Month - 1,
            _currentDate.Day,
            new DateChangedListener((year, month, day) =>
            {
                // A call where only the year differs (for example, month 2 and day 15 unchanged)
                // is treated as browsing years and leaves the dialog open; any change to the month
                // or day counts as a choice.
                var isYearOnlyChange = year != lastYear && month == lastMonth && day == lastDay;
                lastYear = year;
                lastMonth = month;
                lastDay = day;
                if (isYearOnlyChange)
                {
                    return;
                }

                // The result has no time part and Unspecified kind.
                var selectedDateTime = new DateTime(year, month + 1, day, 0, 0, 0, DateTimeKind.Unspecified);
                _onDateSelected?.Invoke(selectedDateTime);
                // Hide is queued on the UI thread and not awaited, so the listener returns at
                // once.
                _ = _mainThreadSafeDispatcher.RunOnUIThreadAsync(async () => await Hide());
            })
        );

        // Container s clipping disabled
        var container = new LinearLayout(context)
        {
            LayoutParameters = new ViewGroup.LayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.WrapContent)
        };
        container.Orientation = Orientation.Vertical;
        container.Gravity = GravityFlags.CenterHorizontal;
        // Clipping is turned off so the scaled picker can draw beyond its measured bounds.
        container.ClipChildren = false;
        container.ClipToPadding = false;

        if (_scaleFactor > 1.0f)
        {
            var displayMetrics = _mvxAndroidCurrentTopActivity.Activity?.Resources?.DisplayMetrics;
            if (displayMetrics != null)
            {
                // Adds 200 * (scale - 1) dp on each side: with scale 1.2 that is 40dp, or 80px at
                // density 2.0.
                int extraPadding = (int)(200 * (_scaleFactor - 1.0f) * displayMetrics.Density);
                container.SetPadding(extraPadding, extraPadding, extraPadding, extraPadding);
            }
        }
        container.AddView(_datePicker);
        
        (await GetDialogInstance()).AddContentView(container, false);
    }

    /// <summary>
    /// Converts each bound to its date at midnight and then to Unix milliseconds, the unit
    /// DatePicker uses. DateTimeOffset treats Local and Unspecified values as local time and Utc
    /// values as UTC. Requires _datePicker to exist first.
    /// </summary>
    private void SetDateConstraints()
    {
        if (_minDate.HasValue)
        {
            var minDateValue = new DateTimeOffset(_minDate.Value.Date).ToUnixTimeMilliseconds();
            _datePicker.MinDate = minDateValue;
        }

        if (_maxDate.HasValue)
        {
            var maxDateValue = new DateTimeOffset(_maxDate.Value.Date).ToUnixTimeMilliseconds();
            _datePicker.MaxDate = maxDateValue;
        }
    }

    public override void Dispose()
    {
        // Releases the Java picker and clears the field before base disposal.
        _datePicker?.Dispose();
        _datePicker = null;
        base.Dispose();
    }

    /// <summary>
    /// Derives from Java.Lang.Object so it can be handed to the Java DatePicker as its change
    /// listener; forwards the year, zero-based month and day to the delegate.
    /// </summary>
    private sealed class DateChangedListener : Java.Lang.Object, DatePicker.IOnDateChangedListener
    {
        private readonly Action<int, int, int> _onDateChanged;

        public DateChangedListener(Action<int, int, int> onDateChanged)
        {
            _onDateChanged = onDateChanged;
        }

        public void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            _onDateChanged?.Invoke(year, monthOfYear, dayOfMonth);
        }
    }
}
