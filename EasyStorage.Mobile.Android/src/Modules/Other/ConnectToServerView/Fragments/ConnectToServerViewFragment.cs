/*
 * Provides the fragment for the connect-to-server view model. MvvmCross places it in the content
 * container of the activity hosting MainViewModel, and the fragment inflates its bound layout and
 * sets the toolbar title when the base class asks for its view.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Core;
using EasyStorage.Mobile.Core.Modules.Other.ConnectToServerView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace EasyStorage.Mobile.Android.Modules.Other.ConnectToServerView.Fragments
{
    /// <summary>
    /// The third argument adds the fragment to the back stack, and the inclusive pop flag is passed
    /// to MvvmCross for back-stack popping when it is presented.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainViewModel),
        Resource.Id.framelayout_fragment_container_content,
        true,
        popBackStackImmediateFlag: MvxPopBackStack.Inclusive)]
    [Register("EasyStorage.Mobile.Android.Modules.Other.ConnectToServerView.Fragments.ConnectToServerViewFragment")]
    public class ConnectToServerViewFragment : FragmentBase<ConnectToServerViewModel>
    {
        public ConnectToServerViewFragment() { }

        protected override bool RequiresAuthenticatedUser => false;

        protected override View InflateAndSetTitle()
        {
            View view = this.BindingInflate(Resource.Layout.ConnectToServerViewFragment, null);
            SetTitle(Resource.String.ConnectToServerView_ToolbarTitle);

            return view;
        }
    }
}
