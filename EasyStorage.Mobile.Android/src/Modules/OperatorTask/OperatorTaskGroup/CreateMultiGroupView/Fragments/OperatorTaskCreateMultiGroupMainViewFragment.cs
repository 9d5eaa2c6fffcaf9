/*
 * Hosts the multi-pick group creation screen as a two-tab view pager. Tab 0 is the sales list and
 * tab 1 is the tasks list. InflateAndSetTitle inflates the layout, sets the title, and gives the
 * pager a caching adapter built from both page descriptions. A ShowSaleTasksRequest message
 * switches the pager to the tasks tab. The token from that subscription is kept so that
 * DisposeSubscriptions can release it.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Android.Views;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.ViewModels;
using _Microsoft.Android.Resource.Designer;
using EasyStorage.Mobile.Android.Infrastructure.PageAdapters;
using EasyStorage.Mobile.Core.Models.Messenger.OperatorTasks.MultiGroup.Pick;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.CreateMultiGroupView.ViewModels;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.Plugin.Messenger;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
namespace EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTaskGroup.CreateMultiGroupView.Fragments;

[MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.container, true)]
[Register("EasyStorage.Mobile.Android.Modules.OperatorTask.CreateMultiGroupView.Fragments.OperatorTaskCreateMultiGroupMainViewModel")]
public class OperatorTaskCreateMultiGroupMainViewFragment : FragmentBase<OperatorTaskCreateMultiGroupMainViewModel>
{
    /// <summary>
    /// Assigned in InflateAndSetTitle and used later by the message handler, so the handler depends
    /// on the view having been inflated first.
    /// </summary>
    private ViewPager _pager;
    /// <summary>
    /// Null until ConfigureSubscriptions runs. MvvmCross keeps the subscription alive only while
    /// this token is held.
    /// </summary>
    private MvxSubscriptionToken? _showSaleTasksRequestToken;
    
    #region Override Methods
    
    protected override View InflateAndSetTitle()
    {
        var view = this.BindingInflate(Resource.Layout.operator_task_multi_group_grouped_view_pager, null);
        // The title id is read by reflection. GetField finds the static field with this name on
        // Resource.String, and GetValue(null) reads its int value.
        var title = typeof(Resource.String).GetField("operator_task_create_multi_pick_group_title"); 
        var titleId = (int)title.GetValue(null);
        SetTitle(titleId);
        
        _pager = view.FindViewById<ViewPager>(Resource.Id.operator_task_multi_pick_group_grouped_viewpager);
        if (_pager is not null)
        {
            // The order of these entries fixes the tab indexes: sales is 0 and tasks is 1, which
            // the message handler below relies on.
            List<MvxViewPagerFragmentInfo> pages = new()
            {
                new MvxViewPagerFragmentInfo(GetString(Resource.String.sales_title), GetString(Resource.String.sales_title), typeof(OperatorTaskCreateMultiPickGroupSalesListViewFragment),
                    new MvxViewModelRequest(typeof(OperatorTaskCreateMultiPickGroupSalesListViewModel))),
                new MvxViewPagerFragmentInfo(GetString(Resource.String.tasks_title), GetString(Resource.String.tasks_title), typeof(OperatorTaskCreateMultiPickGroupTasksListViewFragment),
                    new MvxViewModelRequest(typeof(OperatorTaskCreateMultiPickGroupTasksListViewModel)))
            };
        
            _pager.Adapter = new ChildCachingFragmentPagerAdapter<OperatorTaskCreateMultiGroupMainViewModel>(ViewModel, Activity, ChildFragmentManager, pages);
            // Opens on the sales tab without a scroll animation.
            _pager.SetCurrentItem(0, false);
            // The limit equals the page count (2), so the pager keeps both tab fragments alive
            // rather than recreating them on swipe.
            _pager.OffscreenPageLimit = pages.Count;
        }
        
        return view;
    }

    protected override void ConfigureSubscriptions()
    {
        _showSaleTasksRequestToken = ViewModel.BaseClassAggregatedService.Messenger.Subscribe<ShowSaleTasksRequest>((_) =>
        {
            // Index 1 is the tasks tab. Passing true animates the switch.
            _pager.SetCurrentItem(1, true);
        });
    }

    protected override void DisposeSubscriptions()
    {
        // This tolerates the case where ConfigureSubscriptions never ran and the token is still
        // null.
        _showSaleTasksRequestToken.DisposeIfNotNull();
    }
    
    #endregion Override Methods
}
