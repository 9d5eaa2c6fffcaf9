/*
 * Disposable contract for a filter that renders its view into a container, adds bindings to a
 * fragment's binding set and may nest under a parent filter.
 */
namespace EasyStorage.Mobile.Android.Modules.Other.FilterControl.FilterTypes;

using global::Android.Views;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;

using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;

using System;

public interface IFilter<TVm> : IDisposable
    where TVm : BaseViewModel
{
    void RenderView(
        FragmentBase<TVm> fragment,
        MvxFluentBindingDescriptionSet<IMvxFragmentView<TVm>, TVm> bindingSet,
        ViewGroup filterContainerView,
        IFilter<TVm> parent = null);
}
