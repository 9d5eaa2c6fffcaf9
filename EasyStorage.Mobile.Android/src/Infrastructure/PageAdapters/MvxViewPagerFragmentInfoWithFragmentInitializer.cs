/*
 * Pager page description that also carries an optional callback. ChildCachingFragmentPagerAdapter
 * calls it with the page object once the base adapter has created it, and skips it when it is
 * null.
 */
using MvvmCross.Platforms.Android.Views.ViewPager;
using System;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Android.Infrastructure.PageAdapters
{
    public class MvxViewPagerFragmentInfoWithFragmentInitializer : MvxViewPagerFragmentInfo
    {
        public MvxViewPagerFragmentInfoWithFragmentInitializer(string title,
            string tag, Type fragmentType, MvxViewModelRequest request, Action<object> fragmentInitializer) : base(title, tag, fragmentType,
            request)
        {
            FragmentInitializer = fragmentInitializer;
        }

        public Action<object> FragmentInitializer { get; }
    }
}
