/*
 * Holds the two callbacks a menu provider forwards to: one inflates items into the menu, and one
 * handles a selected item and reports whether it was consumed.
 */
using Android.Views;
using AndroidX.Core.View;
using AndroidX.Lifecycle;
using System;

namespace EasyStorage.Mobile.Android.Infrastructure.Menu
{
    // Unfortunately we cannot share on function overrides
    public class EasyStorageMenuConfiguration
    {
        public Action<IMenu, MenuInflater> OnCreateMenu { get; }
        public Func<IMenuItem, bool> OnItemSelected { get; }

        public EasyStorageMenuConfiguration(Action<IMenu, MenuInflater> onCreateMenu, Func<IMenuItem, bool> onItemSelected)
        {
            OnCreateMenu = onCreateMenu;
            OnItemSelected = onItemSelected;
        }
    }
}
