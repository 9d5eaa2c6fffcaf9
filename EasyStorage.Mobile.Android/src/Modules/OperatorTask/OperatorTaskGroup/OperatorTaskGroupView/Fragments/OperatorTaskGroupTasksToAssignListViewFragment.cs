/*
 * Shows the tasks still to be assigned as one page of the group's pager and loads more as the user
 * scrolls. The scroll listener calls the parent view model's appending load. A lock-guarded flag
 * lets only one load run at a time in this fragment, and calls that arrive during a load are
 * dropped rather than queued.
 */
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView.ViewModels;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView.Fragments
{
    [MvxViewPagerFragmentPresentation(ViewPagerResourceId = Resource.Id.operator_task_group_main_view_scanner_input_view_pager,
        ActivityHostViewModelType = typeof(Core.Modules.Other.MainView.ViewModels.MainViewModel))]
    [Register("EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTaskGroupView.Fragments.OperatorTaskGroupTasksToAssignListViewFragment")]
    public class OperatorTaskGroupTasksToAssignListViewFragment
        : FragmentBase<OperatorTaskGroupTasksToAssignListViewModel>
    {
        private MvxRecyclerView? _recyclerView;
        private RecyclerViewOnScrollListener? _scrollListener;

        private bool _fetchingTasks;

        /// <summary>
        /// The lock is static, so all instances share it, while the flag it guards belongs to each
        /// instance.
        /// </summary>
        private static readonly object Lock = new();

        protected override View InflateAndSetTitle()
        {
            var view = this.BindingInflate(Resource.Layout.fragment_operator_task_group_tasks_to_assign_list_view, null);

            SetTitle(Resource.String.operator_task_group_tasks_view_fragment_title);

            return view;
        }

        protected override void FindAndConfigureControls()
        {
            _recyclerView = View.FindViewById<MvxRecyclerView>(Resource.Id.operator_task_group_tasks_to_assign_list_view);

            // The first argument is half the parent's page size with integer division, so 50 and
            // 51 both give 25. The callback always appends rather than replaces.
            _scrollListener = new RecyclerViewOnScrollListener(
                ViewModel.ParentViewModel.PageSize / 2,
                async () => { await GetOperatorTasks(false); }
            );

            _recyclerView?.AddOnScrollListener(_scrollListener);
        }

        private async Task GetOperatorTasks(bool replace)
        {
            // Only the check and the setting of the flag are guarded, so the lock is never held
            // across the await.
            lock (Lock)
            {
                // leave this method immediately, as the associated work
                // is utilized by an already running task, thus no need
                // for two tasks to do the same work
                if (_fetchingTasks) return;

                _fetchingTasks = true;
            }

            await ViewModel.ParentViewModel.GetOperatorTasks(replace);

            lock (Lock)
            {
                // Clearing the flag lets the next scroll trigger another load.
                _fetchingTasks = false;
            }
        }
    }
}
