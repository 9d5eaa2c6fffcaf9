/*
 * Shows a dialog with an optional line of text above an edit field and exposes what the user
 * typed. Show first runs ConfigureView, which builds a padded vertical layout. It adds the text
 * only when some is given, then the edit field with an optional hint, and places the layout in the
 * dialog before the base Show displays it. Text reads from the edit field that ConfigureView
 * stored, so it has a value only after Show has started building the view.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Mobile.Android.Infrastructure.Dialogs.AndroidBaseDialogs;
using EasyStorage.Mobile.Android.Modules.Other.EasyStorageEditTextControlView;
using EasyStorage.Mobile.Core.Infrastructure.Audio;
using EasyStorage.Mobile.Core.Infrastructure.Device;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Dimensions;
using EasyStorage.Mobile.Core.Infrastructure.Dispatchers;
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using EasyStorage.Mobile.Core.Infrastructure.Logger;
using MvvmCross;
using MvvmCross.Platforms.Android;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Google.Android.Material.Button;


namespace EasyStorage.Mobile.Android.Infrastructure.Dialogs
{
    public class DialogWithTextInput : DialogBase
    {
        /// <summary>
        /// Most of these services are kept only so that CreateAndroidDialogInstance can pass them
        /// on to AndroidBaseDialog.
        /// </summary>
        private readonly ILoggerServiceBase _loggerService;
        private readonly IDeviceTypeService _deviceTypeService;
        private readonly ILocalizationService _localizationService;
        private readonly IDeviceDimensionService _deviceDimensionService;
        private readonly IMvxAndroidCurrentTopActivity _mvxAndroidCurrentTopActivity;
        private readonly IAudioService _audioService;
        private readonly IMainThreadSafeDispatcher _mainThreadSafeDispatcher;
        private readonly LoggerLastUserActionsService _loggerLastUserActionsService;
        /// <summary>
        /// Optional text shown above the input. It is left out when null, empty or whitespace.
        /// </summary>
        private readonly string _text;
        /// <summary>
        /// Optional placeholder for the input. It is left unset when null, empty or whitespace.
        /// </summary>
        private readonly string _hint;
        private readonly DialogOptionsModel _options;

        /// <summary>
        /// Null until ConfigureView creates it. It is the only state shared with the Text property.
        /// </summary>
        private EasyStorageEditText? _editText;

        /// <summary>
        /// Returns null while _editText is still null, that is, before Show has run ConfigureView.
        /// </summary>
        public string Text => _editText?.Text;

        public DialogWithTextInput(string dialogId,
            ILoggerServiceBase loggerService,
            IDeviceTypeService deviceTypeService,
            ILocalizationService localizationService,
            IDeviceDimensionService deviceDimensionService,
            IMvxAndroidCurrentTopActivity mvxAndroidCurrentTopActivity,
            IAudioService audioService,
            IDialogService dialogService,
            IMainThreadSafeDispatcher mainThreadSafeDispatcher,
            LoggerLastUserActionsService loggerLastUserActionsService,
            string text,
            string hint,
            DialogOptionsModel options) : base(dialogId, dialogService, mainThreadSafeDispatcher)
        {
            _loggerService = loggerService;
            _deviceTypeService = deviceTypeService;
            _localizationService = localizationService;
            _deviceDimensionService = deviceDimensionService;
            _mvxAndroidCurrentTopActivity = mvxAndroidCurrentTopActivity;
            _audioService = audioService;
            _mainThreadSafeDispatcher = mainThreadSafeDispatcher;
            _loggerLastUserActionsService = loggerLastUserActionsService;
            _text = text;
            _hint = hint;
            _options = options;
        }

        /// <summary>
        /// Uses the top activity at the time of the call, so the dialog belongs to whichever
        /// activity is on top when the base class asks for it.
        /// </summary>
        protected override AndroidBaseDialog CreateAndroidDialogInstance()
        {
            return new AndroidBaseDialog(_mvxAndroidCurrentTopActivity.Activity, this, _loggerService, _deviceTypeService,
                _localizationService, _deviceDimensionService, _mainThreadSafeDispatcher, _audioService, _loggerLastUserActionsService, _options);
        }

        /// <summary>
        /// ConfigureView must finish first: the edit field behind Text exists only after it, and
        /// the layout is in the dialog before base.Show displays it. The Task that base.Show
        /// produces is returned without being awaited here.
        /// </summary>
        public override async Task<Task> Show()
        {
            await ConfigureView();
            var dialog = await base.Show();

            return dialog;
        }

        private async Task ConfigureView()
        {
            var dialog = await GetDialogInstance();
            // A vertical layout stacks its children in the order they are added, so the text (if
            // any) always sits above the edit field.
            LinearLayout rootLayout = new LinearLayout(dialog.Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
                Orientation = Orientation.Vertical
            };

            // GetDimensionPixelSize turns global_margin into whole pixels. That padding is applied
            // once to the outer layout, not to each child.
            var padding = dialog.Context.Resources.GetDimensionPixelSize(Resource.Dimension.global_margin);
            rootLayout.SetPadding(padding, padding, padding, padding);

            // For example, a _text of "   " adds no text view, so the dialog shows only the edit
            // field.
            if (!string.IsNullOrWhiteSpace(_text))
            {
                // Each step fetches the dialog again through GetDialogInstance rather than reusing
                // the value fetched at the start.
                dialog = await GetDialogInstance();
                TextView textView = new TextView(dialog.Context)
                {
                    LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
                    Text = _text,
                    TextSize = _deviceDimensionService.GetDimensionInDp(Resource.Dimension.text_normal),
                };
                rootLayout.AddView(textView);
            }
            dialog = await GetDialogInstance();
            // The field is stored in _editText before it is added, which is what lets Text read
            // the user's input later.
            _editText = new EasyStorageEditText(dialog.Context, null);
            if (!string.IsNullOrWhiteSpace(_hint))
            {
                _editText.Hint = _hint;
            }
            rootLayout.AddView(_editText);

            dialog = await GetDialogInstance();
            // The whole layout is added as one content view with wrapInScrollView set to true, so
            // the text and the field are wrapped together.
            dialog.AddContentView(rootLayout, wrapInScrollView: true);
        }
    }
}
