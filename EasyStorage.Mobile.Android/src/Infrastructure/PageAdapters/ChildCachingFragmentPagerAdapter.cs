/*
 * Fragment pager adapter for MvvmCross pages that links each page's child view model back to a
 * parent view model and runs extra setup per page. InstantiateItem works around the base creation
 * of a page in three steps. Before creation it may swap in a lazily registered parameter on the
 * page's request. After creation it runs the page's initializer if its info carries one, then
 * assigns the parent view model. Failures in the first two steps are logged, so the page is still
 * created. SetPrimaryItem tells a page when it becomes the selected one.
 */
using Android.Content;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.Platforms.Android.Views.ViewPager;
using Serilog.Core;
using System;
using System.Collections.Generic;

namespace EasyStorage.Mobile.Android.Infrastructure.PageAdapters
{
    public class ChildCachingFragmentPagerAdapter<T> : MvxCachingFragmentStatePagerAdapter
     where T : BaseViewModel
    {
        private readonly T _parentViewModel;
        /// <summary>
        /// Last primary page object seen. It is compared by reference, so visibility is reported
        /// once per change.
        /// </summary>
        private object _currentPrimaryItem;
        private readonly List<MvxViewPagerFragmentInfo> _fragmentsInfo;
        public ChildCachingFragmentPagerAdapter(T parentViewModel, Context context, FragmentManager fragmentManager,
            List<MvxViewPagerFragmentInfo> fragmentsInfo) :
            base(context, fragmentManager, fragmentsInfo)
        {
            _parentViewModel = parentViewModel;
            _fragmentsInfo = fragmentsInfo;
            // Fragments the manager already holds get the parent too, not only pages created later
            // through InstantiateItem.
            foreach (var fragment in fragmentManager.Fragments)
            {
                TrySetParentViewModel(fragment);
            }
        }

        public override void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object objectValue)
        {
            base.SetPrimaryItem(container, position, objectValue);
            // ViewPager calls SetPrimaryItem repeatedly for the same page. For example, after
            // swiping from page 0 to 1, only the first call with page 1's object reaches
            // FragmentVisible.
            if (_currentPrimaryItem != objectValue)
            {
                _currentPrimaryItem = objectValue;
                if (objectValue is IViewPagerFragmentVisibility fragmentVisibility)
                {
                    fragmentVisibility.FragmentVisible();
                }
            }
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            try
            {
                // Consume lazy parameter (if any) before fragment instantiation
                var frag = _fragmentsInfo?[position];
                // When the registry yields a value for this request, that value replaces the
                // request's parameter values as a single "Parameter" entry. This happens before
                // the base builds the fragment from the request.
                if (frag?.Request != null && EasyStorage.Mobile.Android.Infrastructure.Navigation.LazyParameterRegistry.TryConsume(frag.Request, out var plain))
                {
                    var bundle = new MvvmCross.ViewModels.MvxBundle(new System.Collections.Generic.Dictionary<string, string>{{"Parameter", plain}});
                    frag.Request.ParameterValues = bundle.Data;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "Failed to consume lazy parameter for page {Position}", position);
            }

            var result = base.InstantiateItem(container, position);
            try
            {
                var frag = _fragmentsInfo?[position];
                if (frag is MvxViewPagerFragmentInfoWithFragmentInitializer infoWithInitializer)
                {
                    TryInitializeFragment(infoWithInitializer, result);
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "Failed to initialize fragment for page {Position}", position);
            }

            TrySetParentViewModel(result);
            return result;
        }

        private void TryInitializeFragment(MvxViewPagerFragmentInfoWithFragmentInitializer infoWithInitializer, Java.Lang.Object result)
        {
            if (infoWithInitializer.FragmentInitializer != null)
            {
                infoWithInitializer.FragmentInitializer(result);
            }
        }

        private void TrySetParentViewModel(Java.Lang.Object result)
        {
            if (result is MvxFragment fragment)
            {
                // An existing parent is never overwritten. Only MvxFragments whose view model
                // implements IChildBaseViewModel<T> are touched.
                if (fragment.ViewModel is IChildBaseViewModel<T> childBaseViewModel && childBaseViewModel.ParentViewModel == null)
                {
                    childBaseViewModel.ParentViewModel = _parentViewModel;
                }
            }
        }
    }
}
