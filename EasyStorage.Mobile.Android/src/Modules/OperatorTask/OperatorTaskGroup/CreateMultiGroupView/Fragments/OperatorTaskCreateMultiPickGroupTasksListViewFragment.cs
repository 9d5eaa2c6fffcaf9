/*
 * Shows the tasks tab of the multi-pick group screen. It prepares its view model synchronously
 * when the view initializes, and it disposes that view model when event handlers are cleaned up.
 */
using System.Threading.Tasks;
using Android.Runtime;
using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using AndroidX.RecyclerView.Widget;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.CreateMultiGroupView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTaskGroup.CreateMultiGroupView.Fragments;

[MvxViewPagerFragmentPresentation(ViewPagerResourceId = Resource.Id.operator_task_multi_pick_group_grouped_viewpager,
    ActivityHostViewModelType = typeof(MainViewModel))]
[Register("EasyStorage.Mobile.Android.Modules.OperatorTask.CreateMultiGroupView.Fragments.OperatorTaskCreateMultiPickGroupTasksListViewFragment")]
public class OperatorTaskCreateMultiPickGroupTasksListViewFragment : FragmentBase<OperatorTaskCreateMultiPickGroupTasksListViewModel>
{
    #region Override Methods

    protected override View InflateAndSetTitle()
    {
        var view = this.BindingInflate(Resource.Layout.operator_task_multi_pick_group_grouped_tasks_fragment_list, null);
        
        return view;
    }
   
    protected override Task InitializeView()
    {
        // Prepare runs synchronously, so the method returns a completed task rather than awaiting
        // anything.
        ViewModel.Prepare();

        return Task.CompletedTask;
    }
    
    protected override void CleanupEventHandlers()
    {
        // The view model is disposed here, so anything using it after cleanup works with a
        // disposed object.
        ViewModel.Dispose();
    }
    
    #endregion Override Methods
}
