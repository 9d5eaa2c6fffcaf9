/*
 * Shows a caller-supplied Android view as a Crouton over the current top activity for a given
 * number of milliseconds, sliding in from one side and out the other, and can dismiss croutons.
 * ShowCustomView builds a fresh Crouton configuration on each call through
 * GetCroutonConfiguration.
 */
using Android.Views;
using CroutonLibrary;
using EasyStorage.Mobile.Core.Infrastructure.Notification;
using MvvmCross;
using MvvmCross.Platforms.Android;

namespace EasyStorage.Mobile.Android.Infrastructure.Notification
{
    public class CustomToastService : ICustomToastService
    {
        public void ShowCustomView(object platformViewObject, int durationMs)
        {
            View platformView = platformViewObject as View;
            // The activity is looked up on every call. When there is none, nothing is shown and no
            // error is raised.
            var context = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
            if (context != null)
            {
                var crouton = Crouton.Make(context, platformView);
                crouton.SetConfiguration(GetCroutonConfiguration(durationMs));
                crouton.Show();
            }
        }

        public void CancelCurrentToast()
        {
            // CancelAllCroutons clears every crouton, not just the one shown last.
            Crouton.CancelAllCroutons();
        }

        private CroutonLibrary.Configuration GetCroutonConfiguration(int durationMs)
        {
            return new ConfigurationBuilder()
                    .SetDuration(durationMs)
                    .SetInAnimation(Resource.Animation.crouton_slide_left)
                    .SetOutAnimation(Resource.Animation.crouton_slide_right)
                    .Build();
        }
    }
}
