/*
 * Login screen fragment, hosted in MainViewModel's content frame, which inflates the bound login
 * layout and sets the login title.
 */
using Android.Runtime;
using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace EasyStorage.Mobile.Android.Modules.Account.Account.LoginView.Fragments
{
    [MvxFragmentPresentation(
        typeof(MainViewModel),
        Resource.Id.content_frame,
        true,
        popBackStackImmediateFlag: MvxPopBackStack.Inclusive)]
    [Register("EasyStorage.Mobile.Android.Modules.Account.Account.LoginView.Fragments.LoginViewFragment")]
    public class LoginViewFragment : FragmentBase<LoginViewModel>
    {
        public LoginViewFragment() { }

        /// <summary>
        /// Returns false so this screen is not restricted to signed-in users.
        /// </summary>
        protected override bool RequiresAuthenticatedUser => false;

        protected override View InflateAndSetTitle()
        {
            // Passing null as the parent inflates the layout without a root view group.
            View view = this.BindingInflate(Resource.Layout.login_view, null);
            SetTitle(Resource.String.login_view_title);

            return view;
        }
    }
}
