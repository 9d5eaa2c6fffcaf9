/*
 * A full-screen dialog with a transparent window background that shows a progress text from the
 * BindableProgressControl layout and forwards every touch to a callback from its creator.
 */
using System;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace EasyStorage.Mobile.Android.Modules.Other.BindableProgressControlView
{
    public class ProgressDialog : Dialog
    {
        private readonly Action _onTouchAction;

        private TextView _progressText;

        public ProgressDialog(Context context, Action onTouchAction) 
            : base(context)
        {
            _onTouchAction = onTouchAction;
            Init();
        }

        private void Init()
        {
            SetContentView(Resource.Layout.BindableProgressControl);

            Window?.SetSoftInputMode(SoftInput.AdjustResize);
            // NotFocusable stops the dialog window from taking input focus.
            Window?.SetFlags(WindowManagerFlags.NotFocusable, WindowManagerFlags.NotFocusable);
            Window?.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            if(Window?.DecorView?.Background != null)
            {
                // Alpha 0 makes the window background fully transparent, so only the layout
                // content is drawn.
                Window.DecorView.Background.Alpha = 0;
            }

            _progressText = FindViewById<TextView>(Resource.Id.progress_text);
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // The callback runs before base handling on every touch event, so one gesture's down,
            // move and up events each trigger it.
            _onTouchAction();

            return base.OnTouchEvent(e);
        }

        public void SetText(string text)
        {
            // Relies on Init having found progress_text in the layout.
            _progressText.Text = text;
        }
    }
}
