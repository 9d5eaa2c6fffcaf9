/*
 * Builds the tabbed pager for one operator task group inside the main content area and keeps it in
 * step with its view model. When the view is inflated, a tab list is built from the group model.
 * Task and container tabs are always present. A to-assign tab is added only for groups of type
 * ToAssign, and a referenced-items tab is put first for multi groups. The list is handed to a
 * caching pager adapter. Once the view is set up the view model is asked to open the group, and
 * its scroll event moves the pager back to the tasks tab on the UI thread. Back presses are
 * forwarded to the view model.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.ViewPager.Widget;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.PageAdapters;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskPickView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.ViewModels;
using System.Reflection;

namespace EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView.Fragments
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.main_content, true)]
    [Register("EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTaskGroupView.Fragments.OperatorTaskGroupMainViewFragment")]
    public class OperatorTaskGroupMainViewFragment
        : FragmentBase<OperatorTaskGroupMainViewModel>, IFragmentWithBackButtonImplementationBase
    {
        /// <summary>
        /// Assigned in InflateAndSetTitle; the scroll handler relies on it having been found there.
        /// </summary>
        private ViewPager _pager;

        /// <summary>
        /// Passes the activity's default back behaviour to the view model as a callback rather than
        /// running it here.
        /// </summary>
        public async void BackPressed(Action backPressedActivityImpl)
        {
            await ViewModel.OnBackPressed(backPressedActivityImpl);
        }

        protected override View InflateAndSetTitle()
        {
            var view = this.BindingInflate(Resource.Layout.fragment_operator_task_group_main_view, null);

            _pager = view.FindViewById<ViewPager>(Resource.Id.operator_task_group_main_view_scanner_input_view_pager);

            // Any failure while building the tabs is logged, such as a resource field that cannot
            // be found. The view is still returned, possibly with no adapter on the pager.
            try
            {
                if (_pager != null)
                {
                    // List order is tab order: by default the tasks tab is index 0 and the
                    // containers tab is index 1.
                    var tabInfoByPageIndex = new List<MvxViewPagerFragmentInfo>
                    {
                        new MvxViewPagerFragmentInfo(
                            GetString(Resource.String.operator_task_group_tasks_view_fragment_tab_header),
                            GetString(Resource.String.operator_task_group_tasks_view_fragment_tab_header),
                            typeof(OperatorTaskGroupTasksViewFragment),
                            new MvxViewModelRequest(typeof(OperatorTaskGroupTasksViewModel))),
                        new MvxViewPagerFragmentInfo(
                            GetString(Resource.String.container_viewm),
                            GetString(Resource.String.container_viewm),
                            typeof(OperatorTaskGroupContainerListViewFragment),
                            new MvxViewModelRequest(typeof(OperatorTaskGroupContainerListViewModel)))
                    };

                    // The to-assign tab is appended after the containers tab, so it does not shift
                    // the tasks tab's index.
                    if (ViewModel.TaskGroupModel.Type == Common.Modules.OperatorTask.OperatorTaskGroup
                            .OperatorTaskGroupType
                            .ToAssign)
                        tabInfoByPageIndex.Add(
                            new MvxViewPagerFragmentInfo(
                                GetString(Resource.String.operator_task_group_tasks_to_assign_view_fragment_tab_header),
                                GetString(Resource.String.operator_task_group_tasks_to_assign_view_fragment_tab_header),
                                typeof(OperatorTaskGroupTasksToAssignListViewFragment),
                                new MvxViewModelRequest(typeof(OperatorTaskGroupTasksToAssignListViewModel))));

                    if (ViewModel.TaskGroupModel.IsMultiGroup)
                    {
                        // The name comes from the lower-cased enum name: a ToAssign multi group
                        // gives "operator_task_multi_toassign_group_ref_items_list".
                        var resourceName =
                            $"operator_task_multi_{ViewModel.TaskGroupModel.Type.ToString().ToLower()}_group_ref_items_list";

                        // Reflection on the generated Resource.String class; when no field has
                        // that name, res is null and GetValue throws into the catch below.
                        var res = typeof(Resource.String).GetField(resourceName);

                        var id = (int)res.GetValue(null);

                        // Inserting at index 0 moves the tasks tab to index 1, which is why the
                        // pager selects 1 for multi groups.
                        tabInfoByPageIndex.Insert(0,
                            new MvxViewPagerFragmentInfo(
                                GetString(id), GetString(id),
                                typeof(OperatorTask.OperatorTaskPickView.Fragments
                                    .OperatorTaskMultiGroupReferencedItemsViewFragment),
                                new MvxViewModelRequest(typeof(OperatorTaskMultiPickSalesListViewModel))));
                    }

                    _pager.Adapter = new ChildCachingFragmentPagerAdapter<OperatorTaskGroupMainViewModel>(ViewModel,
                        Activity,
                        ChildFragmentManager,
                        tabInfoByPageIndex);

                    // Selects the tasks tab: index 1 for multi groups, 0 otherwise.
                    _pager.SetCurrentItem(ViewModel.TaskGroupModel.IsMultiGroup
                        ? 1
                        : 0, true);

                    // The limit equals the tab count, so every page is kept alive when swiping
                    // away; for example, four tabs give a limit of 4.
                    _pager.OffscreenPageLimit = tabInfoByPageIndex.Count;
                }
            }
            catch (Exception e)
            {
                ServiceLocator.CreateLoggerService<OperatorTaskGroupMainViewFragment>()
                    .CreateEvent($"{e.Message}").AddException(e).LogError();
            }

            return view;
        }

        private void ViewModel_ScrollToTasksPageEvent(object sender, EventArgs e)
        {
            // The pager is a view, so its page is changed only on the UI thread; the same index
            // rule as at inflation picks the tasks tab.
            ServiceLocator.MainThreadSafeDispatcher.RunOnUIThread(() =>
            {
                _pager.SetCurrentItem(ViewModel.TaskGroupModel.IsMultiGroup
                    ? 1
                    : 0, true);

                return Task.CompletedTask;
            });
        }

        protected override void ConfigureSubscriptions()
        {
            // Both teardown overrides below remove this handler; removing a handler that is no
            // longer attached does nothing, so running both is harmless.
            ViewModel.ScrollToTasksPageEvent += ViewModel_ScrollToTasksPageEvent;
        }

        protected override Task InitializeView()
        {
            // Opening the group is left to the view model once the view has been set up.
            ViewModel.OpenGroup();

            return Task.CompletedTask;
        }

        protected override void DisposeSubscriptions()
        {
            ViewModel.ScrollToTasksPageEvent -= ViewModel_ScrollToTasksPageEvent;
        }

        protected override void CleanupEventHandlers()
        {
            ViewModel.ScrollToTasksPageEvent -= ViewModel_ScrollToTasksPageEvent;
        }
    }
}
