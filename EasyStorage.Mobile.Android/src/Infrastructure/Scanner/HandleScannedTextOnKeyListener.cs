/*
 * Buffers the characters from key-down events sent to a dialog. When Enter, NumpadEnter or
 * NavigateNext arrives, it passes the buffered text to a callback. The buffer persists across
 * OnKey calls and is cleared at each such key.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using Java.Lang;
using System;
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Android.Infrastructure.Scanner
{
    public class HandleScannedTextOnKeyListener : Java.Lang.Object, IDialogInterfaceOnKeyListener
    {
        private readonly IDialogModel _dialog;
        private readonly Func<IDialogModel, string, Task> _onScanAction;
        private string _keysBeforeEnter = string.Empty;
        public HandleScannedTextOnKeyListener()
        {

        }

        public HandleScannedTextOnKeyListener(IDialogModel dialog,
            Func<IDialogModel, string, Task> onScanAction)
        {
            _dialog = dialog;
            _onScanAction = onScanAction;
        }

        public bool OnKey(IDialogInterface dialog, [GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            // When the focused control handles input itself, the key is neither buffered nor
            // consumed.
            if (_dialog.CurrentlyFocusedControlHandleInput())
                return false;

            if (e.Action == KeyEventActions.Down)
            {
                if (e.KeyCode == Keycode.Enter ||
                    e.KeyCode == Keycode.NumpadEnter ||
                    e.KeyCode == Keycode.NavigateNext)
                {
                    // For example, A, B, 1 then Enter hands "AB1" to the callback and returns
                    // true, so the Enter is consumed. An Enter with an empty buffer returns false
                    // and passes through.
                    var scannedPlate = _keysBeforeEnter;
                    _keysBeforeEnter = string.Empty;
                    if (_onScanAction != null)
                    {
                        if (!string.IsNullOrEmpty(scannedPlate))
                        {
                            // Exceptions from the returned task are logged through the logger
                            // factory.
                            _onScanAction(_dialog, scannedPlate).LogExceptionIfAny(ServiceLocator.LoggerServiceFactory);
                            return true;
                        }

                        return false;
                    }
                }
                else if (e.UnicodeChar != 0)
                {
                    // Keys without a character, where UnicodeChar is 0, are skipped. Only key-down
                    // events reach here, so each press is added once.
                    _keysBeforeEnter += (char)e.UnicodeChar;
                }
            }

            return false;
        }
    }
}
