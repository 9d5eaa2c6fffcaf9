/*
 * Filter element that renders one labelled checkbox into the container it is given and can bind
 * its checked state to a view-model property. It keeps the created checkbox so Dispose can release
 * it.
 */
using System;
using System.Linq.Expressions;
using Android.Content;
using Android.Views;
using Android.Widget;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;

namespace EasyStorage.Mobile.Android.Modules.Other.FilterControl.FilterTypes;

public class CheckboxFilter<TVm> : IFilter<TVm>
    where TVm: BaseViewModel
{
    /// <summary>
    /// Set by RenderView; each call creates a new checkbox, and only the latest one is kept for
    /// Dispose.
    /// </summary>
    private CheckBox _checkBox;

    public string Text { get; set; }
    public Expression<Func<TVm, object>> BindToCheckedProperty { get; set; }
    public bool Enabled { get; set; } = true;
    public void RenderView(FragmentBase<TVm> fragment, MvxFluentBindingDescriptionSet<IMvxFragmentView<TVm>, TVm> bindingSet,
        ViewGroup filterContainerView, IFilter<TVm> parent = null)
    {
        // Enabled is read once at render time, not bound. The parent argument is unused, so the
        // checkbox looks the same nested or at top level.
        _checkBox = new CheckBox(fragment.Context)
        {
            Text = Text, Enabled = Enabled
        };

        if (BindToCheckedProperty != null)
        {
            bindingSet.Bind(_checkBox).For(sw => sw.Checked).To(BindToCheckedProperty);   
        }

        filterContainerView.AddView(_checkBox);

    }

    public void Dispose()
    {
        _checkBox.DisposeIfNotNull();
    }
}
