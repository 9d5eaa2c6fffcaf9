/*
 * Hides the on-screen keyboard for the activity that MvvmCross reports as top-most. It works
 * through the view that currently holds focus. Nothing happens when there is no activity or no
 * focused view, and any exception is swallowed, so a failure passes silently.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using EasyStorage.Mobile.Core.Infrastructure.Keyboard;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using MvvmCross;
using MvvmCross.Platforms.Android;
using System;

namespace EasyStorage.Mobile.Android.Infrastructure.Keyboard
{
    public class KeyboardService : IKeyboardService
    {
        public void HideKeyboard()
        {
            try
            {
                var activity = Mvx.IoCProvider!.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
                if (activity != null)
                {
                    var inputMethodManager = (InputMethodManager)activity.GetSystemService(Context.InputMethodService)!;
                    // The window token comes from the focused view, so without focus there is
                    // nothing to hide against; NotAlways hides the keyboard unless it was shown
                    // with a forced request.
                    if (activity.CurrentFocus != null)
                    {
                        // https://stackoverflow.com/a/17789187
                        inputMethodManager?
                            .HideSoftInputFromWindow(activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
