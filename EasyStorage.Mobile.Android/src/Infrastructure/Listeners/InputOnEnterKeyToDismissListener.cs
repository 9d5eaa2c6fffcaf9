using Android.Views;
using Java.Lang;

namespace EasyStorage.Mobile.Android.Infrastructure.Listeners
{
    public class InputOnEnterKeyToDismissListener : Java.Lang.Object, View.IOnKeyListener
    {
        private readonly System.Action? _onEnterAction;
        private long _lastEventTime;

        public InputOnEnterKeyToDismissListener(System.Action? onEnterAction = null)
        {
            _onEnterAction = onEnterAction;
        }

        public bool OnKey(View? v, Keycode keyCode, KeyEvent? e)
        {
            // This is the hacky way how to support both, software and hardware keyboards
            if (e!.KeyCode == Keycode.Enter ||
                (int)e.KeyCode == 160 || // phone flat keyboard
                (int)e.KeyCode == 261 // for huawei phones
                )
            {
                // This is the only hacky way how to discard second event, since the second event is same
                if (_lastEventTime == e.DownTime) // this is negligible in most cases (if the user types really slow)
                {
                    return false;
                }

                _onEnterAction?.Invoke();
                _lastEventTime = e.DownTime;

                return true;
            }

            return false;
        }
    }
}
