/*
 * Shows the operator's task groups in a paged, bound list and lets the user narrow it with a text
 * box and with a panel of filter cards. Text changes pass through a throttled Rx pipeline,
 * scrolling asks for the next page, and the refresh item, closing the filter panel and
 * initialization all reload the list; each of these routes goes through GetOperatorTasksGroups,
 * which allows one fetch at a time and merges replace requests that arrive meanwhile.
 * SetFiltersCards builds the filter panel on demand from options fetched through the view model,
 * and ClosePanelAndRefreshList cancels a pending build, tears the panel down and reloads. A static
 * semaphore keeps creation of the filter model and the panel build from overlapping.
 * FindAndConfigureControls must run before InitializeView and ConfigureSubscriptions, because both
 * use the controls and the observable it sets up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.FloatingActionButton;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Infrastructure.Consts;
using EasyStorage.Mobile.Android.Infrastructure.Menu;
using EasyStorage.Mobile.Android.Modules.Other.EasyStorageEditTextControlView;
using EasyStorage.Mobile.Android.Modules.Other.FilterControl.FilterTypes;
using EasyStorage.Mobile.Android.Modules.Other.FilterControl.Service;
using EasyStorage.Mobile.Core.Infrastructure.Colors;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView.Filters;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView.ViewModels;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView;

namespace EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView.Fragments
{
    /// <summary>
    /// Hosted by MainViewModel's view in the FragmentContent container and added to the back stack;
    /// the Register attribute fixes the Java-side name of this peer class.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.FragmentContent, true)]
    [Register("EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView.Fragments.OperatorTasksGroupsViewFragment")]
    public class OperatorTasksGroupsViewFragment
        : FragmentBase<OperatorTasksGroupsViewModel>, IFragmentWithBackButtonImplementationBase
    {
        /// <summary>
        /// Set only when the view exists; if the layout has no such id it stays null and no scroll
        /// paging is attached.
        /// </summary>
        private MvxRecyclerView? _recyclerView;

        /// <summary>
        /// Receives the rendered filter cards; emptied whenever the panel closes or is rebuilt.
        /// </summary>
        private LinearLayout? _filterScrollViewPanel;
        /// <summary>
        /// Its visibility decides whether the filter menu item opens or closes the panel, and
        /// whether Back closes the panel instead of leaving the screen.
        /// </summary>
        private LinearLayout? _filterLayoutPanel;

        /// <summary>
        /// Guards _fetchingLocations and _replacePending in GetOperatorTasksGroups; being static,
        /// one lock is shared by every instance of this fragment.
        /// </summary>
        private static readonly object Lock = new object();

        /// <summary>
        /// Kept so it can be added to the recycler view; its callback loads the next page.
        /// </summary>
        private RecyclerViewOnScrollListener? _scrollListener;
        /// <summary>
        /// True while a fetch runs; a call that finds it set returns at once instead of fetching in
        /// parallel.
        /// </summary>
        private bool _fetchingLocations;
        /// <summary>
        /// Records that a replacing fetch was asked for during another fetch, so exactly one
        /// replacing fetch follows when the current one ends.
        /// </summary>
        private bool _replacePending;
        
        private EasyStorageEditText? _filterTextEdit;
        /// <summary>
        /// True when the last throttled text change added characters; GetOperatorTasksGroups uses
        /// it to open the only remaining group automatically.
        /// </summary>
        private bool _isInsertingText;

        /// <summary>
        /// Built from the edit text's TextChanged event in FindAndConfigureControls and subscribed
        /// in ConfigureSubscriptions.
        /// </summary>
        private IObservable<EventPattern<global::Android.Text.TextChangedEventArgs>>? _filterTextChangedObservable;
        private IDisposable? _filterTextChangedSubscription;

        /// <summary>
        /// One-slot semaphore, static so all instances share it, that keeps filter model creation
        /// in InitializeView and the options fetch and render in SetFiltersCards from running at
        /// the same time; callers wait asynchronously instead of blocking a thread.
        /// </summary>
        private static readonly SemaphoreSlim FilterInitAndRenderLock = new SemaphoreSlim(1, 1);

        private FilterRenderService<OperatorTasksGroupsViewModel>? _filterRenderService;
        /// <summary>
        /// Replaced by a fresh source whenever a filter build starts or the panel closes, so
        /// cancelling it reaches only the build in flight.
        /// </summary>
        private CancellationTokenSource _filterRenderCancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Cached here and handed to every CardFilter built later in SetFiltersCards.
        /// </summary>
        private IColorService? _colorService;

        /// <summary>
        /// Result of the last render; disposed when the panel closes.
        /// </summary>
        private FilterRenderService<OperatorTasksGroupsViewModel>.RenderFiltersResult?
            _renderFiltersResult;

        protected override View InflateAndSetTitle()
        {
            // Reads ViewModel, so the view model must already be set when inflation runs.
            _colorService = ViewModel!.BaseClassAggregatedService.ColorService;
            
            // Inflates through the MvvmCross binding context so that bindings in the layout attach
            // to ViewModel; no parent view is passed.
            var view = this.BindingInflate(Resource.Layout.operator_tasks_groups_list_fragment_layout, null);

            SetTitle(Resource.String.MenuOperatorTasksGroupsTitle);

            return view;
        }

        protected override EasyStorageMenuConfiguration ConfigureEasyStorageMenu()
        {
            // The first delegate builds the menu, the second handles taps; returning true marks a
            // tap as handled.
            return new EasyStorageMenuConfiguration((menu, inflater) =>
                {
                    // some sort of wierd replacement for the overloaded method
                    inflater.Inflate(Resource.Menu.operator_task_group_menu, menu);

                    // The multi-pick entry stays hidden unless both hold: the tenant settings
                    // enable multi-pick and the current user is not an operator beginner.
                    if (ViewModel!.BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings
                            .MultiPickSettings.MultiPickEnabled
                        && !ViewModel.BaseClassAggregatedService.GlobalStateService.UserData
                            .IsOperatorBeginner())
                    {
                        // FindItem may return null, in which case the visibility change is
                        // skipped.
                        var postMenuItem = menu.FindItem(Resource.Id.actionMultiPick);
                        postMenuItem?.SetVisible(true);
                    }
                },
                item =>
                {
                    switch (item.ItemId)
                    {
                        // Reloads the whole list with replace.
                        case Resource.Id.actionRefresh:

                            RefreshList();

                            return true;
                        case Resource.Id.actionFilter:

                            // The filter item toggles: a hidden panel is built and shown, a
                            // visible one is closed, which also reloads the list.
                            if (_filterLayoutPanel!.Visibility == ViewStates.Gone)
                            {
                                // Building the cards touches views, so it is posted to the UI
                                // thread.
                                ServiceLocator.MainThreadSafeDispatcher.RunOnUIThread(async () =>
                                {
                                    await SetFiltersCards();
                                });
                            }
                            else
                            {
                                ClosePanelAndRefreshList();
                            }

                            return true;

                        case Resource.Id.actionMultiPick:

                            // Not awaited; a failure of the returned task is passed to the logger
                            // instead of the menu handler.
                            ViewModel!.ShowCreateMultiGroupView()
                                .LogExceptionIfAny(ServiceLocator.LoggerServiceFactory);

                            return true;
                        default:

                            // Items this fragment does not know are reported as unhandled so other
                            // handlers can process them.
                            return false;
                    }
                });
        }

        protected override void FindAndConfigureControls()
        {
            // Every lookup depends on the inflated view; when View is null nothing is looked up
            // and the members set here stay null.
            if (View != null)
            {
                _recyclerView = View.FindViewById<MvxRecyclerView>(Resource.Id.TasksGroupsMvxRecyclerView);

                // Half of ViewModel.PageSize is passed as the paging threshold, and the callback
                // fetches without replace so the next page is added; if another fetch is running,
                // that request is dropped.
                _scrollListener =
                    new RecyclerViewOnScrollListener(
                        ViewModel!.PageSize / 2,
                        async () =>
                            await GetOperatorTasksGroups(false));

                if (_recyclerView != null)
                {
                    _recyclerView.AddOnScrollListener(_scrollListener);
                }

                // The observable below wraps this control's TextChanged event, so the control must
                // be found first.
                _filterTextEdit = View.FindViewById<EasyStorageEditText>(Resource.Id.OperatorTasksGroupsFilterEditText);

                _filterTextChangedObservable = this
                    .InitObservableFromEvent<global::Android.Text.TextChangedEventArgs, OperatorTasksGroupsViewModel>(
                        _filterTextEdit,
                        nameof(TextView.TextChanged));

                _filterScrollViewPanel = View.FindViewById<LinearLayout>(Resource.Id.OperatorTasksFilterScrollViewPanel);
                _filterLayoutPanel = View.FindViewById<LinearLayout>(Resource.Id.OperatorTasksFilterLayoutPanel);
            }
        }
        
        /// <summary>
        /// Hides the keyboard and starts a replacing reload without awaiting it; a failure is
        /// logged rather than thrown to the menu or close handler.
        /// </summary>
        private void RefreshList()
        {
            ViewModel!.HideKeyboard();

            GetOperatorTasksGroups(true)
                .LogExceptionIfAny(
                    ServiceLocator
                        .LoggerServiceFactory);
        }

        protected override async Task InitializeView()
        {
            // Creates the filter model only when none exists, under the shared semaphore so it
            // cannot race a panel build; an existing model is kept, so its choices survive
            // re-initialization.
            try
            {
                await FilterInitAndRenderLock.WaitAsync();

                if ((ViewModel!.TasksFilterModel == null))
                {
                    ViewModel.TasksFilterModel =
                        new OperatorTasksFilterOptionsModel(ViewModel.BaseClassAggregatedService);
                }
            }
            finally
            {
                // Released in finally so a failure while creating the model cannot leave the
                // semaphore held and block every later filter build.
                FilterInitAndRenderLock.Release();
            }

            // Clears and focuses the text box on the UI thread; clearing raises TextChanged like
            // typing does, and any reload that follows passes through the same one-at-a-time
            // guard.
            await ServiceLocator.MainThreadSafeDispatcher.RunOnUIThreadAsync(() =>
            {
                _filterTextEdit!.Text = string.Empty;
                _filterTextEdit.RequestFocus();

                return Task.CompletedTask;
            });

            // Initial load; it replaces whatever the list held.
            await GetOperatorTasksGroups(true);
        }

        protected override void ConfigureSubscriptions()
        {
            // Throttle passes on only the last change once input has paused for
            // DefaultFilterThrottle, so a burst of keystrokes yields one reload; ObserveOn moves
            // the handler onto the app's main synchronization context, where views may be touched.
            _filterTextChangedSubscription = _filterTextChangedObservable!
                .Throttle(
                    UiConstants
                        .DefaultFilterThrottle) //Interval period means the no. of ms the emission is delayed from the time it was emitted by the source observable
                .ObserveOn(Application.SynchronizationContext)
                .SubscribeWhenChanged(async e =>
                {
                    // Only the last event of a burst arrives here. Typing one character gives
                    // BeforeCount 0 and AfterCount 1, so the flag becomes true; deleting one gives
                    // 1 and 0, so it becomes false.
                    _isInsertingText = e.EventArgs.AfterCount > e.EventArgs.BeforeCount;

                    await GetOperatorTasksGroups(true);
                });
        }
        
        /// <summary>
        /// Ends the throttled text pipeline, so text changes no longer trigger reloads.
        /// </summary>
        protected override void DisposeSubscriptions()
        {
            _filterTextChangedSubscription.DisposeIfNotNull();
        }

        /// <summary>
        /// Single entry point for every reload. Example: a replacing fetch runs and two more
        /// replace requests arrive; both only set _replacePending and return, and when the running
        /// fetch ends one further replacing fetch runs. A next-page request arriving during a fetch
        /// is dropped, not queued.
        /// </summary>
        private async Task GetOperatorTasksGroups(bool replace)
        {
            // Check and set happen under one lock so two callers cannot both see the flag clear
            // and start parallel fetches.
            lock (Lock)
            {
                if (!_fetchingLocations)
                {
                    _fetchingLocations = true;
                }
                else
                {
                    if (replace) _replacePending = true;
                    return;
                }
            }

            var rerunReplace = false;
            try
            {
                // Awaited outside the lock. If it throws, the finally still clears both flags, but
                // the pending rerun is skipped and the exception reaches the caller.
                await ViewModel!.GetOperatorTasksGroups(replace);

                // When the user was adding text and the result narrowed to exactly one group, the
                // keyboard is hidden and that group is selected. A null list or any other count
                // leaves the flag set, so a later fetch, including a next-page one, can still
                // trigger this.
                if (_isInsertingText)
                {
                    if (ViewModel!.OperatorTasksGroups?.Count == 1)
                    {
                        ViewModel.HideKeyboard();
                        ViewModel.OperatorTaskGroupSelected.Execute(ViewModel.OperatorTasksGroups.First());
                        _isInsertingText = false;
                    }
                }
            }
            finally
            {
                // Releasing the fetch flag and taking over the pending request happen in one
                // locked step.
                lock (Lock)
                {
                    _fetchingLocations = false;
                    rerunReplace = _replacePending;
                    _replacePending = false;
                }
            }

            // The rerun goes through the same guard, so if another fetch started in the meantime
            // it becomes a pending request again rather than a parallel fetch.
            if (rerunReplace) await GetOperatorTasksGroups(true);
        }

        /// <summary>
        /// Back first closes an open filter panel, which also reloads the list; only when the panel
        /// is not visible does it fall through to the activity's back handling.
        /// </summary>
        public void BackPressed(Action backPressedActivityImpl)
        {
            if (_filterLayoutPanel!.Visibility == ViewStates.Visible)
            {
                ClosePanelAndRefreshList();
                return;
            }

            backPressedActivityImpl();
        }

        private void ClosePanelAndRefreshList()
        {
            // Cancelling the current source makes a SetFiltersCards call still waiting for options
            // see its token cancelled, so it will not fill or show the panel after the close; a
            // fresh source is installed for the next build.
            _filterRenderCancellationTokenSource.Cancel();
            _filterRenderCancellationTokenSource.Dispose();
            _filterRenderCancellationTokenSource = new CancellationTokenSource();

            // Hidden and emptied before the reload, so the list reappears without the cards.
            _filterLayoutPanel!.Visibility = ViewStates.Gone;

            _filterScrollViewPanel!.RemoveAllViews();

            // May be null if no render has happened yet.
            _renderFiltersResult.DisposeIfNotNull();
            
            // Reloads the list with replace once the panel is gone.
            RefreshList();
        }

        /// <summary>
        /// Fetches filter options and builds the panel. Example: the user taps the filter item
        /// twice before options arrive; the panel is still hidden, so both taps land here, the
        /// second call cancels the first call's source and waits on the semaphore, the first call's
        /// fetch returns with a cancelled token and renders nothing, and only the second call fills
        /// and shows the panel.
        /// </summary>
        private async Task SetFiltersCards()
        {
            // just in case, ew may not need this
            if (_filterLayoutPanel != null && _filterScrollViewPanel != null)
            {
                // Either way the old source is disposed and replaced; a source that is not yet
                // cancelled is cancelled first, which tells an earlier call still fetching to drop
                // its result.
                if (!_filterRenderCancellationTokenSource.IsCancellationRequested)
                {
                    await _filterRenderCancellationTokenSource.CancelAsync();
                    _filterRenderCancellationTokenSource.Dispose();
                    _filterRenderCancellationTokenSource = new CancellationTokenSource();
                }
                else
                {
                    _filterRenderCancellationTokenSource.Dispose();
                    _filterRenderCancellationTokenSource = new CancellationTokenSource();
                }

                // Taken after the new source is installed, so an earlier call still holding it
                // already sees cancellation; it also serialises the build with filter model
                // creation in InitializeView.
                await FilterInitAndRenderLock.WaitAsync();
                try
                {
                    // Captured once; a later close or rebuild replaces the field and cancels this
                    // token's source, and the check below then skips rendering.
                    var ct = _filterRenderCancellationTokenSource.Token;

                    var response = await ViewModel!.GetFilterOptions(ct);

                    // A null response or a cancelled token leaves the panel as it was and renders
                    // nothing.
                    if (response != null && !ct.IsCancellationRequested)
                    {
                        // Applied before the tree is built, because the checkbox lists below are
                        // read from the model's option collections.
                        ViewModel.TasksFilterModel.UpdateFilterOptions(response);

                        // just in case, we may not need this anymore
                        _filterLayoutPanel!.Visibility = ViewStates.Gone;

                        // A new render service for every build.
                        _filterRenderService = new FilterRenderService<OperatorTasksGroupsViewModel>();

                        _filterScrollViewPanel!.RemoveAllViews();

                        _filterLayoutPanel!.Visibility = ViewStates.Visible;

                        // Top-level cards bind their enabled state to switches of the filter
                        // model; nested cards only group checkboxes. For option lists, each
                        // checkbox binds by position: with three TaskGroupTypeOptions, three
                        // checkboxes are made and the second binds to
                        // TaskGroupTypeOptions[1].IsChecked, and an empty list yields a card with
                        // no checkboxes. Warehouse checkboxes also copy each option's Enabled
                        // value at build time; that is a one-time copy, not a binding, so a later
                        // change shows only after the next build.
                        List<IFilter<OperatorTasksGroupsViewModel>> filters =
                        [
                            new CardFilter<OperatorTasksGroupsViewModel>(_colorService!)
                            {
                                // Header texts come from string resources via GetString, read when
                                // the tree is built.
                                HeaderText = GetString(Resource.String.FilterJobTypeGroup),
                                BindToEnabledProperty = vm => vm.TasksFilterModel!.EnableTaskGroupTypeFilterOnMobile,
                                FilterItems =
                                    ViewModel.TasksFilterModel.TaskGroupTypeOptions
                                        .Select((item, index) => new CheckboxFilter<OperatorTasksGroupsViewModel>()
                                        {
                                            Text = item.Name,
                                            BindToCheckedProperty =
                                                vm => vm.TasksFilterModel!.TaskGroupTypeOptions[index].IsChecked
                                        }).Cast<IFilter<OperatorTasksGroupsViewModel>>()
                                    .ToList()
                            },
                            new CardFilter<OperatorTasksGroupsViewModel>(_colorService!)
                            {
                                HeaderText = GetString(Resource.String.FilterPriceSource),
                                BindToEnabledProperty = vm => vm.TasksFilterModel!.EnablePickFilterOnMobile,
                                FilterItems = new List<IFilter<OperatorTasksGroupsViewModel>>
                                {
                                    new CardFilter<OperatorTasksGroupsViewModel>(_colorService!)
                                    {
                                        // Nested cards set no BindToEnabledProperty of their own;
                                        // only the enclosing card binds EnablePickFilterOnMobile.
                                        HeaderText = GetString(Resource.String.FilterPickSalesType),
                                        FilterItems = new List<IFilter<OperatorTasksGroupsViewModel>>
                                        {
                                            new CheckboxFilter<OperatorTasksGroupsViewModel>()
                                            {
                                                Text = GetString(Resource.String.FilterSingleSales),
                                                BindToCheckedProperty =
                                                    vm => vm.TasksFilterModel!.ShowSingleSales
                                            },
                                            new CheckboxFilter<OperatorTasksGroupsViewModel>()
                                            {
                                                Text = GetString(Resource.String.FilterMultiPickSales),
                                                BindToCheckedProperty =
                                                    vm => vm.TasksFilterModel!.ShowMultiPickSales
                                            }
                                        }
                                    },
                                    new CardFilter<OperatorTasksGroupsViewModel>(_colorService!)
                                    {
                                        HeaderText = GetString(Resource.String.FilterPickSales),
                                        FilterItems =
                                            ViewModel.TasksFilterModel.TaskTypePickSaleTypeOptions
                                                .Select((saleType, index) => new CheckboxFilter<OperatorTasksGroupsViewModel>()
                                                {
                                                    Text = saleType.Name,
                                                    BindToCheckedProperty =
                                                    vm => vm.TasksFilterModel!.TaskTypePickSaleTypeOptions[index].IsChecked
                                                }).Cast<IFilter<OperatorTasksGroupsViewModel>>()
                                            .ToList()
                                    },
                                    new CardFilter<OperatorTasksGroupsViewModel>(_colorService!)
                                    {
                                        HeaderText = GetString(Resource.String.OnlyShow),
                                        FilterItems = new List<IFilter<OperatorTasksGroupsViewModel>>
                                        {
                                            new CheckboxFilter<OperatorTasksGroupsViewModel>()
                                            {
                                                Text = GetString(Resource.String.FilterSalesWithSinglePieceOfProduct),
                                                BindToCheckedProperty =
                                                    vm => vm.TasksFilterModel!.ShowSalesWithSinglePieceOfProduct
                                            },
                                            new CheckboxFilter<OperatorTasksGroupsViewModel>()
                                            {
                                                Text = GetString(Resource.String.FilterSalesWithMultiplePiecesOfProduct),
                                                BindToCheckedProperty =
                                                    vm => vm.TasksFilterModel!.ShowSalesWithMultiplePiecesOfProduct
                                            }
                                        }
                                    },
                                    new CardFilter<OperatorTasksGroupsViewModel>(_colorService!)
                                    {
                                        HeaderText = GetString(Resource.String.FilterCarriers),
                                        FilterItems =
                                            ViewModel.TasksFilterModel.CarrierOptions
                                                .Select((carrier, index) => new CheckboxFilter<OperatorTasksGroupsViewModel>()
                                                {
                                                    Text = carrier.Name,
                                                    BindToCheckedProperty =
                                                        vm => vm.TasksFilterModel!.CarrierOptions[index].IsChecked
                                                }).Cast<IFilter<OperatorTasksGroupsViewModel>>()
                                            .ToList()
                                    },
                                    new CardFilter<OperatorTasksGroupsViewModel>(_colorService!)
                                    {
                                        HeaderText = GetString(Resource.String.FilterSaleSource),
                                        FilterItems =
                                            ViewModel.TasksFilterModel.SaleSourceOptions
                                                .Select((saleSource, index) => new CheckboxFilter<OperatorTasksGroupsViewModel>()
                                                {
                                                    Text = saleSource.Name,
                                                    BindToCheckedProperty =
                                                        vm => vm.TasksFilterModel!.SaleSourceOptions[index].IsChecked
                                                }).Cast<IFilter<OperatorTasksGroupsViewModel>>()
                                            .ToList()
                                    },
                                    new CardFilter<OperatorTasksGroupsViewModel>(_colorService!)
                                    {
                                        HeaderText = GetString(Resource.String.FilterSaleTag),
                                        FilterItems =
                                            ViewModel.TasksFilterModel.SaleTagOptions
                                                .Select((saleTag, index) => new CheckboxFilter<OperatorTasksGroupsViewModel>()
                                                {
                                                    Text = saleTag.Name,
                                                    BindToCheckedProperty =
                                                        vm => vm.TasksFilterModel!.SaleTagOptions[index].IsChecked
                                                }).Cast<IFilter<OperatorTasksGroupsViewModel>>()
                                            .ToList()
                                    },
                                    new CardFilter<OperatorTasksGroupsViewModel>(_colorService!)
                                    {
                                        HeaderText = GetString(Resource.String.FilterTaskType),
                                        FilterItems = new List<IFilter<OperatorTasksGroupsViewModel>>
                                        {
                                            new CheckboxFilter<OperatorTasksGroupsViewModel>()
                                            {
                                                // Fixed checkboxes bind directly to boolean
                                                // properties of the filter model instead of to an
                                                // option list.
                                                Text = GetString(Resource.String.FilterPick),
                                                BindToCheckedProperty =
                                                    vm => vm.TasksFilterModel!.OperatorTaskGroupFilterTaskTypeShowPick
                                            },
                                            new CheckboxFilter<OperatorTasksGroupsViewModel>()
                                            {
                                                Text = GetString(Resource.String.FilterPickAndMoveBasketToWaitingPlace),
                                                BindToCheckedProperty =
                                                    vm => vm.TasksFilterModel!.OperatorTaskGroupFilterTaskTypeShowPickMoveBasket
                                            }
                                        }
                                    },
                                    new CardFilter<OperatorTasksGroupsViewModel>(_colorService!)
                                    {
                                        HeaderText = GetString(Resource.String.FilterOther),
                                        FilterItems = new List<IFilter<OperatorTasksGroupsViewModel>>
                                        {
                                            new CheckboxFilter<OperatorTasksGroupsViewModel>()
                                            {
                                                // This nested card shares the FilterOther header
                                                // with the last top-level card; the two are separate
                                                // groups bound to different properties.
                                                Text = GetString(Resource.String.FilterPartiallyAllocated),
                                                BindToCheckedProperty =
                                                    vm => vm.TasksFilterModel!.ShowPartiallyAllocatedSales
                                            },
                                            new CheckboxFilter<OperatorTasksGroupsViewModel>()
                                            {
                                                Text = GetString(Resource.String.FilterAllocated),
                                                BindToCheckedProperty = vm => vm.TasksFilterModel!.ShowAllocatedSales
                                            }
                                        }
                                    }
                                }
                            },
                            new CardFilter<OperatorTasksGroupsViewModel>(_colorService!)
                            {
                                HeaderText = GetString(Resource.String.Warehouses),
                                BindToEnabledProperty = vm => vm.TasksFilterModel!.EnableWarehousesFilterOnMobile,
                                FilterItems =
                                    ViewModel.TasksFilterModel.WarehouseOptions
                                        .Select((warehouseOption, index) => new CheckboxFilter<OperatorTasksGroupsViewModel>()
                                        {
                                            Text = warehouseOption.Name,
                                            BindToCheckedProperty =
                                                vm => vm.TasksFilterModel!.WarehouseOptions[index]
                                                    .IsChecked,
                                            Enabled = warehouseOption.Enabled
                                        }).Cast<IFilter<OperatorTasksGroupsViewModel>>()
                                    .ToList()
                            },
                            new CardFilter<OperatorTasksGroupsViewModel>(_colorService!)
                            {
                                HeaderText = GetString(Resource.String.Zones),
                                BindToEnabledProperty = vm => vm.TasksFilterModel!.EnableZonesFilterOnMobile,
                                FilterItems =
                                     ViewModel.TasksFilterModel.ZoneOptions
                                         .Select((zoneOption, index) => new CheckboxFilter<OperatorTasksGroupsViewModel>()
                                         {
                                             Text = zoneOption.Name,
                                             BindToCheckedProperty =
                                                 vm => vm.TasksFilterModel!.ZoneOptions[index]
                                                     .IsChecked
                                         }).Cast<IFilter<OperatorTasksGroupsViewModel>>()
                                     .ToList()
                            },
                            new CardFilter<OperatorTasksGroupsViewModel>(_colorService!)
                            {
                                HeaderText = GetString(Resource.String.LocationVerticalPlaces),
                                BindToEnabledProperty = vm => vm.TasksFilterModel!.EnableLocationVerticalPlaceFilterOnMobile,
                                FilterItems =
                                     ViewModel.TasksFilterModel.LocationVerticalPlaceOptions
                                         .Select((zoneOption, index) => new CheckboxFilter<OperatorTasksGroupsViewModel>()
                                         {
                                             Text = zoneOption.Name,
                                             BindToCheckedProperty =
                                                 vm => vm.TasksFilterModel!.LocationVerticalPlaceOptions[index]
                                                     .IsChecked
                                         }).Cast<IFilter<OperatorTasksGroupsViewModel>>()
                                     .ToList()
                            },
                            new CardFilter<OperatorTasksGroupsViewModel>(_colorService!)
                            {
                                HeaderText = GetString(Resource.String.FilterOther),
                                BindToEnabledProperty = vm => vm.TasksFilterModel!.EnableOtherFilterOnMobile,
                                FilterItems = new List<IFilter<OperatorTasksGroupsViewModel>>
                                {
                                    new CheckboxFilter<OperatorTasksGroupsViewModel>()
                                    {
                                        // The only checkbox of the last top-level card, bound to
                                        // the model's ordering switch.
                                        Text = GetString(Resource.String.FilterTasksFromOldestToEarliest),
                                        BindToCheckedProperty =
                                            vm => vm.TasksFilterModel!.ShowTasksFromOldestToEarliest
                                    }
                                }
                            }
                        ];

                        // Renders the cards into the emptied scroll panel; the result is kept so
                        // ClosePanelAndRefreshList can dispose it.
                        _renderFiltersResult = _filterRenderService.RenderFilters(
                            this,
                            _filterScrollViewPanel,
                            filters.ToArray());
                    }
                }
                finally
                {
                    // Released in finally, so a failed or cancelled fetch cannot leave the
                    // semaphore held.
                    FilterInitAndRenderLock.Release();
                }
            }
        }
    }
}
