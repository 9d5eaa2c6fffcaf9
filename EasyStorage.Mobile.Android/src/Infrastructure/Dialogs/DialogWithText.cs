/*
 * Shows a dialog whose body is one block of text, padded on every side and added with scroll
 * wrapping requested. Show builds the content first through ConfigureView, which gets the dialog
 * from GetDialogInstance and adds a TextView to it. Only then does it hand over to the base Show.
 * CreateAndroidDialogInstance builds the platform dialog from the current top activity, the
 * services held in the fields and the options.
 */
using Android.Graphics;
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
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Android.Infrastructure.Dialogs
{
    public class DialogWithText : DialogBase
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
        /// <summary>
        /// This dispatcher also goes to the base constructor, so the base class and the platform
        /// dialog receive the same instance.
        /// </summary>
        private readonly IMainThreadSafeDispatcher _mainThreadSafeDispatcher;
        private readonly LoggerLastUserActionsService _loggerLastUserActionsService;
        /// <summary>
        /// Body text, shown exactly as given. Unlike DialogWithTextInput, nothing here skips it
        /// when it is empty or whitespace.
        /// </summary>
        private readonly string _text;
        /// <summary>
        /// Passed unchanged to AndroidBaseDialog and not read anywhere else in this class.
        /// </summary>
        private readonly DialogOptionsModel _options;

        public DialogWithText(string dialogId,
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
            _options = options;
        }

        /// <summary>
        /// Reads the top activity at the moment of the call, so the dialog belongs to whichever
        /// activity is on top when the base class asks for it.
        /// </summary>
        protected override AndroidBaseDialog CreateAndroidDialogInstance()
        {
            return new AndroidBaseDialog(_mvxAndroidCurrentTopActivity.Activity, this, _loggerService, _deviceTypeService,
                _localizationService, _deviceDimensionService, _mainThreadSafeDispatcher, _audioService, _loggerLastUserActionsService, _options);
        }

        /// <summary>
        /// Order matters: the text view is added before base.Show runs, so the dialog already has
        /// its content when it appears. The Task that base.Show produces is returned without being
        /// awaited here.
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
            // The text fills the dialog's width and is only as tall as its content. Its size is a
            // value in dp that the dimension service derives from the text_normal resource.
            var textView = new TextView(dialog.Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
                Text = _text,
                TextSize = _deviceDimensionService.GetDimensionInDp(Resource.Dimension.text_normal)
            };

            // GetDimensionPixelSize turns the global_margin resource into whole pixels. The same
            // value is then applied to all four sides.
            var padding = dialog.Context.Resources.GetDimensionPixelSize(Resource.Dimension.global_margin);
            textView.SetPadding(padding, padding, padding, padding);

            // The dialog is fetched again through GetDialogInstance rather than reusing the value
            // fetched at the start of the method.
            var dialogInstance = await GetDialogInstance();
            dialogInstance.AddContentView(textView, wrapInScrollView: true);
        }
    }
}
