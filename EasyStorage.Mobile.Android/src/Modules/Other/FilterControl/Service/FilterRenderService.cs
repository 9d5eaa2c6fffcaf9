/*
 * Renders filter elements into a container through one binding set created from the fragment and
 * applies that set under the key "RenderFiltersResult". It returns an object that owns the
 * bindings and filters. Disposing that object disposes the binding set and each filter, then
 * clears the fragment's bindings under the same key, so both key strings must match.
 */
using System;
using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Modules.Other.FilterControl.FilterTypes;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;

namespace EasyStorage.Mobile.Android.Modules.Other.FilterControl.Service;

public class FilterRenderService<TVm> where TVm : BaseViewModel
{
    public RenderFiltersResult RenderFilters(FragmentBase<TVm> fragment, ViewGroup filterContainerView, params IFilter<TVm>[] filterElements)
    {
        var mvxFluentBindingDescriptionSet = fragment.CreateBindingSet();

        // Top-level filters get no parent, so a CardFilter passed here renders as a top-level card
        // with a switch.
        foreach (IFilter<TVm> filter in filterElements)
            filter.RenderView(fragment, mvxFluentBindingDescriptionSet, filterContainerView);

        // Applied once, after every filter has added its bindings to the shared set.
        mvxFluentBindingDescriptionSet.ApplyWithClearBindingKey("RenderFiltersResult");
        return new RenderFiltersResult(fragment, mvxFluentBindingDescriptionSet, filterElements);
    }
    
    public class RenderFiltersResult : IDisposable
    {
        private readonly FragmentBase<TVm> _fragmentBase;

        public RenderFiltersResult(FragmentBase<TVm> fragmentBase, MvxFluentBindingDescriptionSet<IMvxFragmentView<TVm>, TVm> bindingSet, IFilter<TVm>[] filterElements)
        {
            _fragmentBase = fragmentBase;
            BindingSet = bindingSet;
            FilterElements = filterElements;
        }

        public MvxFluentBindingDescriptionSet<IMvxFragmentView<TVm>, TVm> BindingSet { get; }
        public IFilter<TVm>[] FilterElements { get; }

        public void Dispose()
        {
            BindingSet.DisposeIfNotNull();

            // Guards against a caller passing null explicitly for the params array.
            if (FilterElements != null)
            {
                foreach (IFilter<TVm> filterElement in FilterElements)
                    filterElement.DisposeIfNotNull();
            }

            _fragmentBase.ClearBindings("RenderFiltersResult");
        }
    }
}
