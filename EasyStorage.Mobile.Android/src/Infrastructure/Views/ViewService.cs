/*
 * Reports whether the current top activity, when it is an MvxActivity, has an empty fragment back
 * stack; any other activity, or none, yields false.
 */
using EasyStorage.Mobile.Core.Infrastructure.Views;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Views;

namespace EasyStorage.Mobile.Android.Infrastructure.Views
{
    public class ViewService : IViewService
    {
        private readonly IMvxAndroidCurrentTopActivity _currentTopActivity;

        public ViewService(IMvxAndroidCurrentTopActivity currentTopActivity)
        {
            _currentTopActivity = currentTopActivity;
        }

        public bool IsLastViewVisible()
        {
            return (_currentTopActivity.Activity as MvxActivity)?.SupportFragmentManager?.BackStackEntryCount == 0;
        }
    }
}
