/*
 * Shows a dialog through a fragment instead of showing the dialog directly.
 * CreateAndroidDialogInstance builds the AndroidBaseDialog and wraps it, together with the
 * caller's fragment object, in an AndroidBaseDialogFragment. Show hands that wrapper to the
 * activity's support fragment manager, registers the dialog with the dialog service and returns
 * the dismiss task; Hide dismisses the wrapper and releases the dialog from the service. Neither
 * Show nor Hide calls its base version, and Show reads the wrapper and dialog that
 * CreateAndroidDialogInstance creates, so CreateAndroidDialogInstance must have run before Show.
 */
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.Audio;
using EasyStorage.Mobile.Core.Infrastructure.Device;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Dimensions;
using EasyStorage.Mobile.Core.Infrastructure.Dispatchers;
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using EasyStorage.Mobile.Core.Infrastructure.Logger;
using MvvmCross.Platforms.Android;
using System.Threading.Tasks;
using EasyStorage.Mobile.Android.Infrastructure.Dialogs.AndroidBaseDialogs;

namespace EasyStorage.Mobile.Android.Infrastructure.Dialogs
{
    public class DialogWithFragment : DialogBase
    {
        private readonly ILoggerServiceBase _loggerService;
        private readonly IDeviceTypeService _deviceTypeService;
        private readonly ILocalizationService _localizationService;
        private readonly IDeviceDimensionService _deviceDimensionService;
        private readonly IMvxAndroidCurrentTopActivity _mvxAndroidCurrentTopActivity;
        private readonly IAudioService _audioService;
        /// <summary>
        /// Kept here because Hide releases the dialog from the service directly.
        /// </summary>
        private readonly IDialogService _dialogService;
        private readonly IMainThreadSafeDispatcher _mainThreadSafeDispatcher;
        private readonly LoggerLastUserActionsService _loggerLastUserActionsService;
        /// <summary>
        /// Passed unchanged to AndroidBaseDialogFragment.
        /// </summary>
        private readonly object _fragment;
        private readonly DialogOptionsModel _options;

        /// <summary>
        /// Set together with the fragment instance in CreateAndroidDialogInstance; Show reads its
        /// dismiss task.
        /// </summary>
        private AndroidBaseDialog _androidBaseDialog;
        protected AndroidBaseDialogFragment AndroidBaseDialogFragmentFragmentInstance { get; set; }

        public DialogWithFragment(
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
            object fragment,
            DialogOptionsModel options = null) : base(dialogId, dialogService, mainThreadSafeDispatcher)
        {
            _loggerService = loggerService;
            _deviceTypeService = deviceTypeService;
            _localizationService = localizationService;
            _deviceDimensionService = deviceDimensionService;
            _mvxAndroidCurrentTopActivity = mvxAndroidCurrentTopActivity;
            _audioService = audioService;
            _dialogService = dialogService;
            _mainThreadSafeDispatcher = mainThreadSafeDispatcher;
            _loggerLastUserActionsService = loggerLastUserActionsService;
            _fragment = fragment;
            _options = options;
        }

        protected override AndroidBaseDialog CreateAndroidDialogInstance()
        {
            _androidBaseDialog = new AndroidBaseDialog(_mvxAndroidCurrentTopActivity.Activity, this, _loggerService, _deviceTypeService, _localizationService, _deviceDimensionService, _mainThreadSafeDispatcher, _audioService, _loggerLastUserActionsService, _options);
            // The fragment wrapper keeps the dialog it will show; later calls replace both the
            // dialog and the wrapper.
            AndroidBaseDialogFragmentFragmentInstance = new AndroidBaseDialogFragment(_androidBaseDialog, _fragment);
            return _androidBaseDialog;
        }

        public override Task<Task> Show()
        {
            // The fragment is shown only when the top activity is an AndroidX FragmentActivity
            // that has a fragment manager. Otherwise nothing appears, but the dialog is still
            // registered and its dismiss task is still returned.
            if (_mvxAndroidCurrentTopActivity.Activity is AndroidX.Fragment.App.FragmentActivity activity && activity.SupportFragmentManager != null)
            {
                AndroidBaseDialogFragmentFragmentInstance.Show(activity.SupportFragmentManager, nameof(AndroidBaseDialogFragment));
            }
            
            RegisterDialogInDialogService();
            // The outer task is already complete; the inner one is the dialog's dismiss task.
            return Task.FromResult(_androidBaseDialog.GetOnDismissTask());
        }

        /// <summary>
        /// Dismisses through the fragment rather than the dialog and releases this dialog from the
        /// dialog service; completes synchronously.
        /// </summary>
        public override Task Hide()
        {
            AndroidBaseDialogFragmentFragmentInstance.Dismiss();
            _dialogService.Release(this);
            return Task.CompletedTask;
        }
    }
}
