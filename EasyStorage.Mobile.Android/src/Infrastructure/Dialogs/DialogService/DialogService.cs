/*
 * Creates the app's Android dialogs and keeps one registry, shared by the whole process, of
 * dialogs that can be closed together. The dialog kinds are plain text, custom view, text input,
 * single select, fragment and date picker. Each factory method builds a dialog from the injected
 * services plus this service, then adds its buttons with `AddButton`. Most button callbacks go
 * through `PerformOnClickAction`, which decides whether the dialog hides before or after the
 * caller's action runs. `Register`, `Release` and `CloseAllDialogs` share a static list that is
 * guarded by a static lock, so every instance of the service sees the same set of dialogs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Android.Views;
using MvvmCross.Platforms.Android;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.Audio;
using EasyStorage.Mobile.Core.Infrastructure.Controls;
using EasyStorage.Mobile.Core.Infrastructure.Device;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Dimensions;
using EasyStorage.Mobile.Core.Infrastructure.Dispatchers;
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using EasyStorage.Mobile.Core.Infrastructure.Logger;

namespace EasyStorage.Mobile.Android.Infrastructure.Dialogs.DialogService
{
    /// <summary>
    /// Dialog factory and registry. It returns dialogs as `IDialogModel`, but it needs the concrete
    /// types internally so that it can call `AddButton` and read text input.
    /// </summary>
    public class DialogService : IDialogService
    {
        /// <summary>
        /// These services are held mainly so they can be forwarded to each dialog's constructor.
        /// `_localizationService` is the only one this class also uses itself, to look up its fixed
        /// button labels.
        /// </summary>
        private readonly ILoggerService<DialogService> _loggerService;
        private readonly IDeviceTypeService _deviceTypeService;
        private readonly ILocalizationService _localizationService;
        private readonly IDeviceDimensionService _deviceDimensionService;
        private readonly IMvxAndroidCurrentTopActivity _mvxAndroidCurrentTopActivity;
        private readonly IAudioService _audioService;
        private readonly IMainThreadSafeDispatcher _mainThreadSafeDispatcher;
        private readonly LoggerLastUserActionsService _loggerLastUserActionsService;

        /// <summary>
        /// Static, so the registry is shared by every `DialogService` instance in the process and
        /// not by one instance only. It must only be read or changed while holding
        /// `DialogRefsLock`.
        /// </summary>
        private static readonly List<IDialogModel> DialogRefs = new List<IDialogModel>();
        /// <summary>
        /// Guards every access to `DialogRefs`, because dialogs may register or release themselves
        /// from different threads.
        /// </summary>
        private static readonly object DialogRefsLock = new object();

        public DialogService(
            ILoggerService<DialogService> loggerService,
            IDeviceTypeService deviceTypeService,
            ILocalizationService localizationService,
            IDeviceDimensionService deviceDimensionService,
            IMvxAndroidCurrentTopActivity mvxAndroidCurrentTopActivity,
            IAudioService audioService,
            IMainThreadSafeDispatcher mainThreadSafeDispatcher,
            LoggerLastUserActionsService loggerLastUserActionsService
            )
        {
            _loggerService = loggerService;
            _deviceTypeService = deviceTypeService;
            _localizationService = localizationService;
            _deviceDimensionService = deviceDimensionService;
            _mvxAndroidCurrentTopActivity = mvxAndroidCurrentTopActivity;
            _audioService = audioService;
            _mainThreadSafeDispatcher = mainThreadSafeDispatcher;
            _loggerLastUserActionsService = loggerLastUserActionsService;
        }
        
        /// <summary>
        /// Adds a dialog to the shared registry unless it is already present, so each dialog has at
        /// most one entry. `Contains` uses the type's default equality, which is reference equality
        /// unless the dialog type overrides `Equals`.
        /// </summary>
        public void Register(IDialogModel dialog)
        {
            lock (DialogRefsLock)
            {
                if (!DialogRefs.Contains(dialog))
                {
                    DialogRefs.Add(dialog);
                }
            }
        }

        /// <summary>
        /// Removes the dialog's entry if it exists. A dialog that was never registered, or that
        /// `CloseAllDialogs` already cleared, is ignored without error.
        /// </summary>
        public void Release(IDialogModel dialog)
        {
            lock (DialogRefsLock)
            {
                DialogRefs.Remove(dialog);
            }
        }

        /// <summary>
        /// Empties the registry and hides every dialog that was in it. Dialogs registered after the
        /// snapshot is taken are not hidden by this call.
        /// </summary>
        public async Task CloseAllDialogs()
        {
            List<IDialogModel> activeDialogs;
            // Snapshot and clear happen together under the lock, because `await` is not allowed
            // inside a `lock` block. Clearing first also means any `Release` a dialog makes while
            // hiding finds nothing to remove.
            lock (DialogRefsLock)
            {
                // Cria uma cópia da lista para evitar modificação durante a iteração
                activeDialogs = DialogRefs.ToList();
                DialogRefs.Clear();
            }

            // All hides start at once and run concurrently. If any hide fails, the returned task
            // faults only after all of them finish, and the dialogs stay removed from the registry
            // either way.
            await Task.WhenAll(activeDialogs.Select(dialog => dialog.Hide()));
        }

        /// <summary>
        /// Returns an already completed task holding a dialog with no buttons. If `view` is not an
        /// Android `View`, the `as` cast passes null to the dialog.
        /// </summary>
        public Task<IDialogModel> CreateDialogWithCustomView(string dialogId, object view, bool wrapInScrollView, DialogOptionsModel options = null)
        {
            var dialog = new DialogWithCustomView(dialogId, _loggerService, _deviceTypeService, _localizationService,
                _deviceDimensionService, _mvxAndroidCurrentTopActivity, _audioService, this, _mainThreadSafeDispatcher,
                _loggerLastUserActionsService, view as View, wrapInScrollView, options);
            
            return Task.FromResult((IDialogModel)dialog);
        }

        /// <summary>
        /// Same as `CreateDialogWithCustomView`, but also adds one OK button that runs `actionOk`
        /// through `PerformOnClickAction`.
        /// </summary>
        public async Task<IDialogModel> CreateDialogWithCustomViewOk(string dialogId, object view, bool wrapInScrollView, Func<IDialogModel, Task> actionOk, DialogOptionsModel options = null)
        {
            var dialog = new DialogWithCustomView(dialogId, _loggerService, _deviceTypeService, _localizationService,
                _deviceDimensionService, _mvxAndroidCurrentTopActivity, _audioService, this, _mainThreadSafeDispatcher,
                _loggerLastUserActionsService, view as View, wrapInScrollView, options);
            
            await dialog.AddButton(_localizationService.GetString(Resource.String.lable_ok), async () =>
            {
                // When `options` is null or the flag is unset, the value falls back to false. The
                // dialog then hides first and runs the action afterwards.
                await PerformOnClickAction(dialog, actionOk, options?.WaitForOnClickActionCompletionBeforeHidingDialog ?? false);
            }, ButtonTypeEnum.Ok);
            
            return dialog;
        }

        /// <summary>
        /// Text dialog with caller-supplied labels for two buttons. Both callbacks follow the same
        /// wait-or-hide-first rule taken from `options`.
        /// </summary>
        public async Task<IDialogModel> CreateDialogWithTextPositiveNegative(string dialogId, string text, string textPositive,
            Func<IDialogModel, Task> actionPositive, string textNegative, Func<IDialogModel, Task> actionNegative, DialogOptionsModel options = null)
        {
            var dialog = new DialogWithText(dialogId, _loggerService, _deviceTypeService, _localizationService,
                _deviceDimensionService, _mvxAndroidCurrentTopActivity, _audioService, this, _mainThreadSafeDispatcher,
                _loggerLastUserActionsService, text, options);
            
            // The negative button is added before the positive one, and it gets the `Cancel` type
            // while the positive one gets `Ok`.
            await dialog.AddButton(textNegative, async () =>
            {
                await PerformOnClickAction(dialog, actionNegative, options?.WaitForOnClickActionCompletionBeforeHidingDialog ?? false);
            }, ButtonTypeEnum.Cancel);

            await dialog.AddButton(textPositive, async () =>
            {
                await PerformOnClickAction(dialog, actionPositive, options?.WaitForOnClickActionCompletionBeforeHidingDialog ?? false);
            }, ButtonTypeEnum.Ok);

            return dialog;
        }

        /// <summary>
        /// Returns an already completed task holding a text dialog with no buttons added.
        /// </summary>
        public Task<IDialogModel> CreateDialogWithText(string dialogId, string text, DialogOptionsModel options = null)
        {
            var dialog = new DialogWithText(dialogId, _loggerService, _deviceTypeService, _localizationService,
                    _deviceDimensionService, _mvxAndroidCurrentTopActivity, _audioService, this, _mainThreadSafeDispatcher,
                    _loggerLastUserActionsService, text, options);

            return Task.FromResult((IDialogModel)dialog);
        }

        /// <summary>
        /// Yes/No variant of the text dialog. Its labels come from localized resources, not from
        /// the caller.
        /// </summary>
        public async Task<IDialogModel> CreateDialogWithTextYesNo(string dialogId, string text,
            Func<IDialogModel, Task> actionYes, Func<IDialogModel, Task> actionNo, DialogOptionsModel options = null)
        {
            var dialog = new DialogWithText(dialogId, _loggerService, _deviceTypeService, _localizationService,
                _deviceDimensionService, _mvxAndroidCurrentTopActivity, _audioService, this, _mainThreadSafeDispatcher,
                _loggerLastUserActionsService, text, options);
            
            await dialog.AddButton(_localizationService.GetString(Resource.String.label_no), async () =>
            {
                await PerformOnClickAction(dialog, actionNo, options?.WaitForOnClickActionCompletionBeforeHidingDialog ?? false);
            }, ButtonTypeEnum.Cancel);

            await dialog.AddButton(_localizationService.GetString(Resource.String.label_yes), async () =>
            {
                await PerformOnClickAction(dialog, actionYes, options?.WaitForOnClickActionCompletionBeforeHidingDialog ?? false);
            }, ButtonTypeEnum.Ok);

            return dialog;
        }
        
        /// <summary>
        /// Single OK button variant. The label uses the resource named `lable_ok`, as in the other
        /// OK buttons.
        /// </summary>
        public async Task<IDialogModel> CreateDialogWithTextOk(string dialogId, string text, Func<IDialogModel, Task> actionOk, DialogOptionsModel options = null)
        {
            var dialog = new DialogWithText(dialogId, _loggerService, _deviceTypeService, _localizationService,
                _deviceDimensionService, _mvxAndroidCurrentTopActivity, _audioService, this, _mainThreadSafeDispatcher,
                _loggerLastUserActionsService, text, options);
            
            await dialog.AddButton(_localizationService.GetString(Resource.String.lable_ok), async () =>
            {
                await PerformOnClickAction(dialog, actionOk, options?.WaitForOnClickActionCompletionBeforeHidingDialog ?? false);
            }, ButtonTypeEnum.Ok);
            
            return dialog;
        }
        
        /// <summary>
        /// The `dialog` variable has the static type `DialogWithTextInput`, and the actions take a
        /// string. Because of this, the button lambdas bind to the second `PerformOnClickAction`
        /// overload, which passes the entered text to the callback.
        /// </summary>
        public async Task<IDialogModel> CreateDialogWithTextInputPositiveNegative(string dialogId, string text, string textPositive,
            Func<IDialogModel, string, Task> actionPositive, string textNegative, Func<IDialogModel, string, Task> actionNegative, 
            string hint = null, DialogOptionsModel options = null)
        {
            var dialog = new DialogWithTextInput(dialogId, _loggerService, _deviceTypeService, _localizationService,
                _deviceDimensionService, _mvxAndroidCurrentTopActivity, _audioService, this, _mainThreadSafeDispatcher,
                _loggerLastUserActionsService, text, hint, options);

            await dialog.AddButton(textNegative, async () =>
            {
                await PerformOnClickAction(dialog, actionNegative, options?.WaitForOnClickActionCompletionBeforeHidingDialog ?? false);
            }, ButtonTypeEnum.Cancel);

            await dialog.AddButton(textPositive, async () =>
            {
                await PerformOnClickAction(dialog, actionPositive, options?.WaitForOnClickActionCompletionBeforeHidingDialog ?? false);
            }, ButtonTypeEnum.Ok);

            return dialog;
        }

        /// <summary>
        /// One-button text input dialog. `hint` may be null and is handed to the dialog unchanged.
        /// </summary>
        public async Task<IDialogModel> CreateDialogWithTextInputOk(string dialogId, string text, Func<IDialogModel, string, Task> actionOk, string hint = null, 
            DialogOptionsModel options = null)
        {
            var dialog = new DialogWithTextInput(dialogId, _loggerService, _deviceTypeService, _localizationService,
                _deviceDimensionService, _mvxAndroidCurrentTopActivity, _audioService, this, _mainThreadSafeDispatcher,
                _loggerLastUserActionsService, text, hint, options);

            await dialog.AddButton(_localizationService.GetString(Resource.String.lable_ok), async () =>
            {
                await PerformOnClickAction(dialog, actionOk, options?.WaitForOnClickActionCompletionBeforeHidingDialog ?? false);
            }, ButtonTypeEnum.Ok);

            return dialog;
        }

        /// <summary>
        /// `actionOnSelectedItem` is given straight to the dialog's constructor and is not wrapped
        /// by `PerformOnClickAction`. This service therefore adds no hide or progress handling
        /// around a selection, and the dialog has no buttons.
        /// </summary>
        public Task<IDialogModel> CreateDialogWithSingleSelect(string dialogId, List<string> selectListOptions,
            Func<IDialogModel, string, Task> actionOnSelectedItem, DialogOptionsModel options)
        {
            var dialog = new DialogWithSingleSelect(dialogId, _loggerService, _deviceTypeService, 
                _localizationService, _deviceDimensionService, _mvxAndroidCurrentTopActivity, _audioService, this,
                _mainThreadSafeDispatcher, _loggerLastUserActionsService, selectListOptions, actionOnSelectedItem, options);
            
            return Task.FromResult((IDialogModel)dialog);
        }

        /// <summary>
        /// Adds OK and Close buttons. OK follows the wait-or-hide-first rule, while Close only
        /// hides and never calls `actionOk`.
        /// </summary>
        public async Task<IDialogModel> CreateDialogWithSingleSelectOkCancel(string dialogId, List<string> selectListOptions,
            Func<IDialogModel, string, Task> actionOnSelectedItem, Func<IDialogModel, Task> actionOk, DialogOptionsModel options)
        {
            var dialog = new DialogWithSingleSelect(dialogId, _loggerService, _deviceTypeService, 
                _localizationService, _deviceDimensionService, _mvxAndroidCurrentTopActivity, _audioService, this,
                 _mainThreadSafeDispatcher, _loggerLastUserActionsService,selectListOptions, actionOnSelectedItem, options);
            
            await dialog.AddButton(_localizationService.GetString(Resource.String.lable_ok), async () =>
            {
                await PerformOnClickAction(dialog, actionOk, options?.WaitForOnClickActionCompletionBeforeHidingDialog ?? false);
            }, ButtonTypeEnum.Ok);
            
            await dialog.AddButton(_localizationService.GetString(Resource.String.label_close), async () =>
            {
                // Hides directly, with no progress state and no caller action.
                await dialog.Hide();
            }, ButtonTypeEnum.Dismiss);
            
            return dialog;
        }
        
        /// <summary>
        /// Single-select dialog with one `Dismiss` button. That button runs `actionCancel` with the
        /// same wait-or-hide-first handling as the other buttons.
        /// </summary>
        public async Task<IDialogModel> CreateDialogWithSingleSelectCancel(string dialogId, List<string> selectListOptions,
            Func<IDialogModel, string, Task> actionOnSelectedItem, Func<IDialogModel, Task> actionCancel, DialogOptionsModel options)
        {
            var dialog = new DialogWithSingleSelect(dialogId, _loggerService, _deviceTypeService, 
                _localizationService, _deviceDimensionService, _mvxAndroidCurrentTopActivity, _audioService, this,
                _mainThreadSafeDispatcher, _loggerLastUserActionsService, selectListOptions, actionOnSelectedItem, options);
            
            
            await dialog.AddButton(_localizationService.GetString(Resource.String.label_close), async () =>
            {
                await PerformOnClickAction(dialog, actionCancel, options?.WaitForOnClickActionCompletionBeforeHidingDialog ?? false);
            }, ButtonTypeEnum.Dismiss);

            return dialog;
        }

        /// <summary>
        /// The fragment is passed as an untyped `object`, and the dialog is left to handle it. The
        /// OK button wraps `actionOk` in the usual way.
        /// </summary>
        public async Task<IDialogModel> CreateDialogWithFragmentOk(string dialogId, object fragment, Func<IDialogModel, Task> actionOk, DialogOptionsModel options = null)
        {
            var dialog = new DialogWithFragment(dialogId, _loggerService, _deviceTypeService, 
                _localizationService, _deviceDimensionService, _mvxAndroidCurrentTopActivity, _audioService,
                this, _mainThreadSafeDispatcher, _loggerLastUserActionsService, fragment, options);
            
            await dialog.AddButton(_localizationService.GetString(Resource.String.lable_ok), async () =>
            {
                await PerformOnClickAction(dialog, actionOk, options?.WaitForOnClickActionCompletionBeforeHidingDialog ?? false);
            }, ButtonTypeEnum.Ok);

            return dialog;
        }
        
        /// <summary>
        /// The date picker gets null for `options`, so no options apply. `onDateSelected`,
        /// `minDate` and `maxDate` are handed to the dialog, and the null bounds mean no limit is
        /// passed.
        /// </summary>
        public async Task<IDialogModel> CreateDatePickerDialog(string dialogId, DateTime currentDate, Action<DateTime> onDateSelected,
            DateTime? minDate = null, DateTime? maxDate = null)
        {
            var dialog = new DialogDatePicker(dialogId, _loggerService, _deviceTypeService, 
                _localizationService, _deviceDimensionService, _mvxAndroidCurrentTopActivity,
                _audioService, this, _mainThreadSafeDispatcher, _loggerLastUserActionsService,currentDate, minDate, maxDate, onDateSelected, null);
            
            // The Close button only hides. Date selection is reported only through the
            // `onDateSelected` callback held by the dialog.
            await dialog.AddButton(_localizationService.GetString(Resource.String.label_close), async () =>
            {
                await dialog.Hide();
            }, ButtonTypeEnum.Dismiss);
            
            return dialog;
        }

        /// <summary>
        /// Runs a button's action in one of two orders. With the flag true, the dialog is disabled
        /// with a progress bar, the action is awaited, and then the dialog hides. With the flag
        /// false, the dialog hides first and the action runs after it.
        /// </summary>
        private async Task PerformOnClickAction(IDialogModel dialog, Func<IDialogModel, Task> actionOnClick, bool waitForOnClickActionCompletionBeforeHidingDialog)
        {
            if (waitForOnClickActionCompletionBeforeHidingDialog)
            {
                await dialog.MakeDialogDisabledAndShowProgressBar();
                // If the action throws here, the exception propagates and the `Hide` below is
                // skipped, so the dialog stays shown in its disabled state.
                await actionOnClick(dialog);
                await dialog.Hide();
            }
            else
            {
                // Hiding first closes the dialog at once, before the action's result is known. A
                // null `actionOnClick` fails only after the dialog is hidden.
                await dialog.Hide();
                await actionOnClick(dialog);
            }
        }
        
        /// <summary>
        /// Text-input counterpart of the overload above. It follows the same two orders, but also
        /// passes `dialog.Text` to the callback.
        /// </summary>
        private async Task PerformOnClickAction(DialogWithTextInput dialog, Func<IDialogModel, string, Task> actionOnClick, bool waitForOnClickActionCompletionBeforeHidingDialog)
        {
            if (waitForOnClickActionCompletionBeforeHidingDialog)
            {
                await dialog.MakeDialogDisabledAndShowProgressBar();
                // The text is read while the dialog is still shown and disabled, just before the
                // action runs.
                await actionOnClick(dialog, dialog.Text);
                await dialog.Hide();
            }
            else
            {
                await dialog.Hide();
                // In this branch `dialog.Text` is read after `Hide` has completed, so the callback
                // receives whatever text the dialog still holds at that point.
                await actionOnClick(dialog, dialog.Text);
            }
        }
    }
}
