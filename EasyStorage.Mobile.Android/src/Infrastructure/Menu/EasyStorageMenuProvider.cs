/*
 * Bridges AndroidX's IMenuProvider to an EasyStorageMenuConfiguration, forwarding menu creation
 * and item selection to its delegates.
 */
using Android.Views;
using AndroidX.Core.View;
using AndroidX.Lifecycle;
using Java.Lang;

namespace EasyStorage.Mobile.Android.Infrastructure.Menu
{
    public class EasyStorageMenuProvider : Java.Lang.Object, IMenuProvider
    {
        private readonly EasyStorageMenuConfiguration _easyStorageMenuConfiguration;

        public EasyStorageMenuProvider(EasyStorageMenuConfiguration easyStorageMenuConfiguration)
        {
            _easyStorageMenuConfiguration = easyStorageMenuConfiguration;
        }

        public void OnCreateMenu(IMenu menu, MenuInflater inflater)
        {
            _easyStorageMenuConfiguration.OnCreateMenu(menu, inflater);
        }

        /// <summary>
        /// The delegate's result goes back to AndroidX; true marks the item as handled.
        /// </summary>
        public bool OnMenuItemSelected(IMenuItem menuItem)
        {
            return _easyStorageMenuConfiguration.OnItemSelected(menuItem);
        }

        /// <summary>
        /// Preparing and closing the menu need no handling, so both bodies are empty.
        /// </summary>
        public void OnPrepareMenu(IMenu menu)
        {
        }

        public void OnMenuClosed(IMenu menu)
        {
        }
    }
}
