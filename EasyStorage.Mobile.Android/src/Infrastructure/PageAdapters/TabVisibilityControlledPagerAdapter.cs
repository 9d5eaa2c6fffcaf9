/*
 * Pager adapter that lets pages be appended or removed at the end at run time. It shows the tab
 * strip only when there are two or more pages. Both changes edit the shared fragment info list at
 * once and then refresh the adapter on the UI thread. _fragmentToRemovePosition marks a pending
 * removal; while it is set, GetItemPosition, which the refresh consults, reports every page as
 * gone.
 */
using System;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using MvvmCross.Platforms.Android.Views.ViewPager;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Android.Infrastructure.PageAdapters
{
    public class TabVisibilityControlledPagerAdapter<T> : ChildCachingFragmentPagerAdapter<T> where T : BaseViewModel
    {
        private readonly FragmentManager _fragmentManager;
        private readonly List<MvxViewPagerFragmentInfo> _fragmentsInfo;
        private readonly ViewPager _pager;
        private readonly int _pagerTabStripId;
        private int? _fragmentToRemovePosition;
        public TabVisibilityControlledPagerAdapter(T parentViewModel, FragmentActivity context, FragmentManager fragmentManager,
            List<MvxViewPagerFragmentInfo> fragmentsInfo, ViewPager pager, int pagerTabStripId) : base(parentViewModel, context,
            fragmentManager, fragmentsInfo)
        {
            _fragmentManager = fragmentManager;
            _fragmentsInfo = fragmentsInfo;
            _pager = pager;
            _pagerTabStripId = pagerTabStripId;
            SetPagerStripVisibility();
        }

        public void AddFragmentAtTheEnd(MvxViewPagerFragmentInfo fragment)
        {
            _fragmentsInfo.Add(fragment);
            ServiceLocator.MainThreadSafeDispatcher.RunOnUIThread(() =>
            {
                RefreshTabs();
                return Task.CompletedTask;
            });
        }

        private void RefreshTabs()
        {
            NotifyDataSetChanged();
            SetPagerStripVisibility();

        }

        /// <summary>
        /// Returning PositionNone for all pages during a removal makes the pager recreate them
        /// against the shortened list. Otherwise pages stay where they are, which is enough when a
        /// page is only appended.
        /// </summary>
        public override int GetItemPosition(Java.Lang.Object @object)
        {
            try
            {
                if (_fragmentToRemovePosition.HasValue)
                {
                    return PositionNone;
                }
            }
            catch
            {
            }

            return PositionUnchanged;
        }

        private void SetPagerStripVisibility()
        {
            // For example, one page hides the strip (Gone), and two or more show it. A strip id
            // that is not found under the pager leaves nothing to change.
            var visible = _fragmentsInfo.Count > 1;

            var pagerStrip = _pager
                .FindViewById<AndroidX.ViewPager.Widget.PagerTabStrip>(_pagerTabStripId);

            if (pagerStrip != null)
            {
                pagerStrip.Visibility = visible ? global::Android.Views.ViewStates.Visible : global::Android.Views.ViewStates.Gone;
            }
        }

        public void RemoveFragmentFromTheEnd()
        {
            // On an empty list the index is -1, and RemoveAt throws before anything is dispatched.
            _fragmentToRemovePosition = _fragmentsInfo.Count - 1;
            _fragmentsInfo.RemoveAt(_fragmentToRemovePosition.Value);
            ServiceLocator.MainThreadSafeDispatcher.RunOnUIThread(() =>
            {
                RefreshTabs();
                _fragmentToRemovePosition = null;
                return Task.CompletedTask;
            });
        }
    }
}
