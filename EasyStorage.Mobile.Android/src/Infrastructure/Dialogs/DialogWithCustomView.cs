/*
 * Shows a dialog whose content is a view supplied by the caller. In Show, the view is passed to
 * the dialog instance, optionally wrapped in a scroll view, and then the base Show runs. The
 * dialog itself is a plain AndroidBaseDialog built from the stored services and options.
 */
using Android.Views;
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

namespace EasyStorage.Mobile.Android.Infrastructure.Dialogs
{
    public class DialogWithCustomView : DialogBase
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
        /// View owned by the caller and placed into the dialog by Show; nothing here disposes it.
        /// </summary>
        private readonly View _view;
        /// <summary>
        /// Passed to AddContentView to choose whether the view goes inside a scroll view.
        /// </summary>
        private readonly bool _wrapInScrollView;
        private readonly DialogOptionsModel _options;

        public DialogWithCustomView(string dialogId,
            ILoggerServiceBase loggerService,
            IDeviceTypeService deviceTypeService,
            ILocalizationService localizationService,
            IDeviceDimensionService deviceDimensionService,
            IMvxAndroidCurrentTopActivity mvxAndroidCurrentTopActivity,
            IAudioService audioService,
            IDialogService dialogService,
            IMainThreadSafeDispatcher mainThreadSafeDispatcher,
            LoggerLastUserActionsService loggerLastUserActionsService,
            View view,
            bool wrapInScrollView,
            DialogOptionsModel options = null) : base(dialogId, dialogService, mainThreadSafeDispatcher)
        {
            _loggerService = loggerService;
            _deviceTypeService = deviceTypeService;
            _localizationService = localizationService;
            _deviceDimensionService = deviceDimensionService;
            _mvxAndroidCurrentTopActivity = mvxAndroidCurrentTopActivity;
            _audioService = audioService;
            _mainThreadSafeDispatcher = mainThreadSafeDispatcher;
            _loggerLastUserActionsService = loggerLastUserActionsService;
            _view = view;
            _wrapInScrollView = wrapInScrollView;
            _options = options;
        }

        /// <summary>
        /// Builds the dialog on whichever activity is on top when this runs, using the options
        /// given to the constructor, which may be null.
        /// </summary>
        protected override AndroidBaseDialog CreateAndroidDialogInstance()
        {
            return new AndroidBaseDialog(_mvxAndroidCurrentTopActivity.Activity, this, _loggerService, _deviceTypeService, _localizationService, _deviceDimensionService, _mainThreadSafeDispatcher, _audioService, _loggerLastUserActionsService, _options);
        }

        public override async Task<Task> Show()
        {
            (await GetDialogInstance()).AddContentView(_view, _wrapInScrollView);
            return await base.Show();
        }
    }
}
