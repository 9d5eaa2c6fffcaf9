/*
 * Supplies the container-list page for an operator task group, inflating its bound layout and
 * setting the page title. The attribute places it as a page of the OperatorTaskGroupView view
 * pager hosted by MainViewModel's activity. Apart from this, it adds nothing to FragmentBase and
 * has no back-button handling.
 */
using System.Runtime.CompilerServices;
using Android.Runtime;
using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView.ViewModels;

namespace EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView.Fragments;

[MvxViewPagerFragmentPresentation(
   ViewPagerResourceId = Resource.Id.OperatorTaskGroupView_ViewPager,
   ActivityHostViewModelType = typeof(MainViewModel))]
[Register("EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTaskGroupView.Fragments.OperatorTaskGroupContainerListViewFragment")]
public class OperatorTaskGroupContainerListViewFragment
    : FragmentBase<OperatorTaskGroupContainerListViewModel>
{
    protected override View InflateAndSetTitle()
    {
        var view = this.BindingInflate(Resource.Layout.operator_task_group_container_list_view_fragment, null);

        SetTitle(Resource.String.OperatorTaskGroupView_ContainersList);
        return view;
    }
}
