/*
 * Shows the sales tab of the multi-pick group screen in a recycler view and loads sales into it
 * through the view model. InitializeView loads with replace set to true. A scroll listener calls
 * for further loads with replace set to false. GetSales guards each load with a flag, so a call
 * made while another load is running returns at once without fetching.
 */
using System;
using System.Threading.Tasks;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.CreateMultiGroupView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTaskGroup.CreateMultiGroupView.Fragments;

[MvxViewPagerFragmentPresentation(ViewPagerResourceId = Resource.Id.operator_task_multi_pick_group_grouped_viewpager,
    ActivityHostViewModelType = typeof(MainViewModel))]
[Register("EasyStorage.Mobile.Android.Modules.OperatorTask.CreateMultiGroupView.Fragments.OperatorTaskCreateMultiPickGroupSalesListViewFragment")]
public class OperatorTaskCreateMultiPickGroupSalesListViewFragment : FragmentBase<OperatorTaskCreateMultiPickGroupSalesListViewModel>
{
    private MvxRecyclerView _recyclerView;
    private RecyclerViewOnScrollListener _scrollListener;
    /// <summary>
    /// Static, so one lock object is shared by every instance of this fragment, while the flag it
    /// guards is per instance.
    /// </summary>
    private static readonly object Lock = new();
    /// <summary>
    /// True while GetSalesToGroup is awaited. It is set and cleared only under Lock.
    /// </summary>
    private bool _fetchingSales;

    #region Override Methods

    protected override View InflateAndSetTitle()
    {
        var view = this.BindingInflate(Resource.Layout.operator_task_multi_group_grouped_sales_fragment_list, null);
        
        return view;
    }
   
    protected override void FindAndConfigureControls()
    {
        _recyclerView = View.FindViewById<MvxRecyclerView>(Resource.Id.operator_task_multi_group_grouped_sales_list);

        // The listener gets half the default page size as its first argument, so a page size of 20
        // gives 10. Its callback loads with replace set to false.
        _scrollListener = new RecyclerViewOnScrollListener(ViewModel.BaseClassAggregatedService.PagingOptions.Value.DefaultDataPageSize / 2, async () => await GetSales(false));
        _recyclerView.AddOnScrollListener(_scrollListener);
    }
    
    protected override async Task InitializeView()
    {
        await GetSales(true);
    }

    #endregion Override Methods
    
    #region Privates Methods

    private async Task GetSales(bool replace)
    {
        // The check and the set happen under one lock, so two callers cannot both see false and
        // start a fetch.
        lock (Lock)
        {
            if (_fetchingSales)
            {
                // A request made during an active fetch is dropped, not queued.
                return;
            }

            _fetchingSales = true;
        }   
        
        // The await runs outside the lock because a lock block cannot contain await.
        await ViewModel.GetSalesToGroup(replace);

        lock (Lock)
        {
            _fetchingSales = false;
        }
    }
    
    #endregion Private Methods
}
