/*
 * Shows the group's task list with a filter box. Pages are loaded from the parent view model on
 * first display, on scroll, on filter text changes and from a reload menu item. Every load goes
 * through GetOperatorTasks, which lets one load run at a time. An appending request made during a
 * load is dropped, while a replacing request is remembered and run after the current load. After
 * each load the view model handles its next task action. Filter typing is throttled and brought
 * back to the synchronization context before it starts a replacing load.
 */
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager.Widget;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Infrastructure.Consts;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.Menu;
using EasyStorage.Mobile.Android.Modules.Other.EasyStorageEditTextControlView;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView.ViewModels;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System.Reactive;
using System.Reactive.Linq;

namespace EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView.Fragments
{
    [MvxViewPagerFragmentPresentation(ViewPagerResourceId = Resource.Id.operator_task_group_main_view_scanner_input_view_pager,
        ActivityHostViewModelType = typeof(Core.Modules.Other.MainView.ViewModels.MainViewModel))]
    [Register("EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView.Fragments.OperatorTasksViewFragment")]
    public class OperatorTaskGroupTasksViewFragment
        : FragmentBase<OperatorTaskGroupTasksViewModel>
    {
        private MvxRecyclerView _recyclerView;
        private RecyclerViewOnScrollListener _scrollListener;
        private bool _fetchingTasks;
        /// <summary>
        /// Records that a replacing load was asked for while another load was running, so it can be
        /// run once that load ends.
        /// </summary>
        private bool _replacePending;
        private EasyStorageEditText _filterTextEdit;

        /// <summary>
        /// Created in FindAndConfigureControls; ConfigureSubscriptions reads it, so it must have
        /// been built before that method runs.
        /// </summary>
        private IObservable<EventPattern<TextChangedEventArgs>> _filterTextChangedObservable;
        private IDisposable _filterTextChangedSubscription;
        private static readonly object Lock = new();

        protected override View InflateAndSetTitle()
        {
            var view = this.BindingInflate(Resource.Layout.fragment_operator_task_group_tasks_view, null);

            SetTitle(Resource.String.operator_task_group_tasks_view_fragment_title);

            return view;
        }

        protected override EasyStorageMenuConfiguration ConfigureEasyStorageMenu()
        {
            return new EasyStorageMenuConfiguration(
                (menu, inflater) =>
                {
                    inflater.Inflate(Resource.Menu.operator_task_group_tasks_list_menu, menu);

                    var searchMenuItem = menu.FindItem(Resource.Id.operator_task_group_tasks_list_menu_search);

                    var reloadMenuItem = menu.FindItem(Resource.Id.operator_task_group_tasks_list_menu_reload);

                    // Search and reload are hidden, so the menu handler acts only on the button id
                    // matched below.
                    searchMenuItem?.SetVisible(false);
                    reloadMenuItem?.SetVisible(false);
                },
                item =>
                {
                    var result = true;

                    switch (item.ItemId)
                    {
                        // Hides the keyboard, then starts a replacing load on the thread pool with
                        // exceptions logged. The handler returns without waiting for the load.
                        case Resource.Id.operator_task_group_tasks_list_menu_reloeasyStorageEditText_button:
                            ViewModel.HideKeyboard();

                            Task.Run(async () => { await GetOperatorTasks(true); })
                                .LogExceptionIfAny(Core.Infrastructure.ServiceLocator.ServiceLocator.LoggerServiceFactory);
                            result = true;
                            break;
                        default:
                            // Returning false reports the item as not handled here.
                            result = false;
                            break;
                    }

                    return result;
                }
            );
        }

        protected override void FindAndConfigureControls()
        {
            if (View != null)
            {
                _recyclerView = View.FindViewById<MvxRecyclerView>(Resource.Id.operator_task_group_tasks_list_view);

                _scrollListener = new RecyclerViewOnScrollListener(
                    ViewModel.ParentViewModel.PageSize / 2,
                    async () => { await GetOperatorTasks(false); }
                );

                _recyclerView?.AddOnScrollListener(_scrollListener);

                _filterTextEdit = View.FindViewById<EasyStorageEditText>(Resource.Id.operator_task_group_tasks_list_filter_edit_text);
            }

            // nameof yields "TextChanged", the event name used to build the observable.
            _filterTextChangedObservable = this.InitObservableFromEvent<TextChangedEventArgs, OperatorTaskGroupTasksViewModel>(
                _filterTextEdit, nameof(_filterTextEdit.TextChanged));
        }

        protected override async Task InitializeView()
        {
            // Skips the first load when the view model reports it is being closed.
            var isBeingClosed = await ViewModel.IsBeingClosed();

            if (!isBeingClosed) await GetOperatorTasks(true);
        }

        protected override void ConfigureSubscriptions()
        {
            // Throttle emits only after typing pauses for UiConstants.DefaultFilterThrottle, so a
            // burst of keystrokes leads to at most one replacing load. ObserveOn brings it back to
            // the application's synchronization context.
            _filterTextChangedSubscription = _filterTextChangedObservable
                                             .Throttle(UiConstants.DefaultFilterThrottle)
                                             .ObserveOn(Application.SynchronizationContext)
                                             .SubscribeWhenChanged(async _ => { await GetOperatorTasks(true); });
        }

        protected override void DisposeSubscriptions()
        {
            // Copes with the subscription never having been created.
            _filterTextChangedSubscription.DisposeIfNotNull();
        }

        /// <summary>
        /// Trace: a scroll load is running when the filter asks for a replace, so that request sets
        /// the pending flag and returns. Two such requests during one load collapse into one rerun.
        /// When the load finishes, the pending flag is read, the replacing load runs, and appending
        /// requests made meanwhile are dropped.
        /// </summary>
        private async Task GetOperatorTasks(bool replace)
        {
            lock (Lock)
            {
                // leave this method immediately, as the associated work
                // is utilized by an already running task, thus no need
                // for two tasks to do the same work; a replacing load
                // is run again once the current task has finished
                if (_fetchingTasks)
                {
                    if (replace) _replacePending = true;
                    return;
                }

                _fetchingTasks = true;
            }

            await ViewModel.ParentViewModel.GetOperatorTasks(replace);
            // Runs before the flag is cleared, so the next task action is handled as part of the
            // guarded load.
            await ViewModel.HandleNextTaskAction();

            bool runReplace;

            lock (Lock)
            {
                _fetchingTasks = false;
                // Reading and resetting the pending flag together under the lock means a later
                // request either starts its own load or is seen by this one, never lost.
                runReplace = _replacePending;
                _replacePending = false;
            }

            // The rerun goes through the same guard; if another load has started meanwhile, it
            // becomes pending again.
            if (runReplace) await GetOperatorTasks(true);
        }
    }
}
