/*
 * Registers a menu provider on an activity that is a menu host, tied to a view lifecycle, so its
 * items show only while that lifecycle is at least resumed; other activities are left unchanged.
 */
using AndroidX.Core.View;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;

namespace EasyStorage.Mobile.Android.Infrastructure.Menu
{
    public static class EasyStorageMenuProviderExtensions
    {
        public static void AddEasyStorageMenu(this FragmentActivity activity, ILifecycleOwner viewLifecycleOwner, EasyStorageMenuProvider menuProvider)
        {
            if (activity is IMenuHost menuHost)
            {
                if (Lifecycle.State.Resumed != null)
                {
                    menuHost.AddMenuProvider(menuProvider, viewLifecycleOwner, Lifecycle.State.Resumed);
                }
            }
        }
    }
}
