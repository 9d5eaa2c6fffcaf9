/*
 * Shows a list of strings in a dialog and runs a callback with the chosen one. A choice can come
 * from tapping a list row or from a scanned barcode whose text matches an option, ignoring case;
 * on both paths the dialog is hidden first and the callback runs after. Both paths share the
 * _isInProgress flag, guarded by _lock, so while one selection is running any further tap or
 * matching scan is ignored. The constructor installs the barcode path by wrapping the options'
 * existing barcode handler, and Show builds the list view before the base Show runs.
 */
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
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Runtime;

namespace EasyStorage.Mobile.Android.Infrastructure.Dialogs
{
    public class DialogWithSingleSelect : DialogBase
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
        /// Displayed in order; a tapped row's position indexes this list.
        /// </summary>
        private readonly List<string> _selectListOptions;
        /// <summary>
        /// Receives a dialog model and the chosen option: a tap passes this dialog as the model,
        /// and a scan passes the model the scan handler received.
        /// </summary>
        private readonly Func<IDialogModel, string, Task> _actionOnSelectedItem;
        private readonly DialogOptionsModel _options;
        /// <summary>
        /// True while a selection is running; set and cleared only under _lock, and never held
        /// across an await, because C# does not allow an await inside a lock.
        /// </summary>
        private bool _isInProgress;
        private readonly object _lock = new();

        public DialogWithSingleSelect(string dialogId,
            ILoggerServiceBase loggerService,
            IDeviceTypeService deviceTypeService, 
            ILocalizationService localizationService,
            IDeviceDimensionService deviceDimensionService,
            IMvxAndroidCurrentTopActivity mvxAndroidCurrentTopActivity, 
            IAudioService audioService,
            IDialogService dialogService,
            IMainThreadSafeDispatcher mainThreadSafeDispatcher,
            LoggerLastUserActionsService loggerLastUserActionsService, 
            List<string> selectListOptions, 
            Func<IDialogModel, string, Task> actionOnSelectedItem, 
            DialogOptionsModel options):base(dialogId, dialogService, mainThreadSafeDispatcher)
        {
            _loggerService = loggerService;
            _deviceTypeService = deviceTypeService;
            _localizationService = localizationService;
            _deviceDimensionService = deviceDimensionService;
            _mvxAndroidCurrentTopActivity = mvxAndroidCurrentTopActivity;
            _audioService = audioService;
            _mainThreadSafeDispatcher = mainThreadSafeDispatcher;
            _loggerLastUserActionsService = loggerLastUserActionsService;
            _selectListOptions = selectListOptions;
            _actionOnSelectedItem = actionOnSelectedItem;
            // A missing options object is replaced so the barcode wrapper always has a target; a
            // supplied options object is modified in place.
            _options = options ?? new DialogOptionsModel();
            ConfigureSelectItemOnBarcodeScanned();
        }

        private void ConfigureSelectItemOnBarcodeScanned()
        {
            // The previous handler is captured so that scans matching no option still reach it.
            var optionsBarcodeScanned = _options.OnBarcodeScannedAction;
            _options.OnBarcodeScannedAction = async (model, s) =>
            {
                try
                {
                    // Matches case-insensitively through ToLower and passes on the list's own
                    // string, not the scanned text; when options differ only in case, the first
                    // one wins.
                    var selectedItem = _selectListOptions?.FirstOrDefault(o => o?.ToLower() == s?.ToLower());
                    if (selectedItem != null && _actionOnSelectedItem != null)
                    {
                        lock (_lock)
                        {
                            // A scan during a running selection still returns true but does
                            // nothing.
                            if (_isInProgress)
                            {
                                return true;
                            }
                            _isInProgress = true;
                        }
                        try
                        {
                            // Hide runs before the callback, as on the tap path.
                            await Hide();
                            await _actionOnSelectedItem.Invoke(model, selectedItem);
                        }
                        finally
                        {
                            lock (_lock)
                            {
                                _isInProgress = false;
                            }
                        }
                        return true;
                    }
                
                    // With no match or no callback, the previous handler's result is returned, or
                    // false when there is no previous handler.
                    if (optionsBarcodeScanned != null)
                    {
                        var result = await optionsBarcodeScanned.Invoke(model, s);
                        return result;
                    }
                }
                catch (Exception e)
                {
                    // Any exception on this path, including one from Hide or the previous handler,
                    // is logged and the handler returns false.
                    _loggerService.CreateEvent($"Close dialog error").AddException(e).LogError();
                }

                return false;
            };
        }

        protected override AndroidBaseDialog CreateAndroidDialogInstance()
        {
            return new AndroidBaseDialog(_mvxAndroidCurrentTopActivity.Activity, this, _loggerService, _deviceTypeService, _localizationService, _deviceDimensionService, _mainThreadSafeDispatcher, _audioService, _loggerLastUserActionsService, _options);
        }

        public override async Task<Task> Show()
        {
            // The list is built into the dialog before the base Show runs.
            await ConfigureView();
            return await base.Show();
        }

        private async Task ConfigureView()
        {
            int dialogPadding;
            var dialog = await GetDialogInstance();
            var linearLayout = new LinearLayout(dialog.Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
                Orientation = Orientation.Vertical
            };
            // The same dialog_padding resource value is applied on all four sides.
            dialogPadding = dialog.Context.Resources.GetDimensionPixelSize(Resource.Dimension.dialog_padding);
            linearLayout.SetPadding(dialogPadding,dialogPadding,dialogPadding,dialogPadding);

            var dialog1 = await GetDialogInstance();
            var listView = new ListView(dialog1.Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
            };
            // Each option is shown as one row using the platform's single-line item layout.
            var adapter = new ArrayAdapter((await GetDialogInstance()).Context, global::Android.Resource.Layout.SimpleListItem1, _selectListOptions);
            listView.Adapter = adapter;
            listView.OnItemClickListener = new ListViewOnItemClickListener(async (i) =>
            {
                lock (_lock)
                {
                    if (_isInProgress)
                    {
                        return;
                    }
                    _isInProgress = true;   
                }
             
                try
                {
                    // Only exceptions from the callback are caught and logged here; the finally
                    // block clears the flag in every case, so a later tap can proceed.
                    await Hide();
                    try
                    {
                        // A position past the end of the list passes null instead of throwing.
                        await _actionOnSelectedItem.Invoke(this,  _selectListOptions.Count > i ? _selectListOptions[i] : null);
                    }
                    catch (Exception e)
                    {
                        _loggerService.CreateEvent($"Close dialog error").AddException(e).LogError();
                    }
                }
                finally
                {
                    lock (_lock)
                    {
                        _isInProgress = false;
                    }
                }
            });

            linearLayout.AddView(listView);
            (await GetDialogInstance()).AddContentView(linearLayout, false);
        }

        /// <summary>
        /// Bridges Android's item-click interface to a delegate that takes the row position.
        /// </summary>
        public class ListViewOnItemClickListener : Java.Lang.Object, global::Android.Widget.AdapterView.IOnItemClickListener
        {
            private readonly Func<int, Task> _onItemSelectedAction;

            public ListViewOnItemClickListener(Func<int, Task> onItemSelectedAction)
            {
                _onItemSelectedAction = onItemSelectedAction;
            }
        
            /// <summary>
            /// Declared async void because the Java interface method returns void; the delegate is
            /// awaited inside, and the click returns to Android at the first await that does not
            /// complete at once.
            /// </summary>
            public async void OnItemClick(global::Android.Widget.AdapterView parent, global::Android.Views.View view, int position, long id)
            {
                if (_onItemSelectedAction != null)
                {
                    await _onItemSelectedAction.Invoke(position);
                }
            }
        }
    }
}
