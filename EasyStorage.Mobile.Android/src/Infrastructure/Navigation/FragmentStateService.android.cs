/*
 * Reports whether the top activity's fragment manager has already saved its state, after which
 * fragment transactions cannot be committed normally; no activity, or an activity that is not an
 * MvxActivity, reports false.
 */
using EasyStorage.Mobile.Core.Infrastructure.Navigation;
using AndroidX.Fragment.App;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Views;

namespace EasyStorage.Mobile.Android.Infrastructure.Navigation
{
    public class FragmentStateService : IFragmentStateService
    {
        private readonly IMvxAndroidCurrentTopActivity _currentTopActivity;

        public FragmentStateService(IMvxAndroidCurrentTopActivity currentTopActivity)
        {
            _currentTopActivity = currentTopActivity;
        }

        public bool IsStateSaved()
        {
            return (_currentTopActivity.Activity as MvxActivity)?.SupportFragmentManager?.IsStateSaved == true;
        }
    }
}
