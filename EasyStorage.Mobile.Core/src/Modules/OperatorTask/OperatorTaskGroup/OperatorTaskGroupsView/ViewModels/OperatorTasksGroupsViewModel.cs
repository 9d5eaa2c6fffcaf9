/*
 * Loads and displays pages of operator task groups for the signed-in user, filtered by a static
 * filter model and a search text, and opens the group the user picks in its own view.
 * GetOperatorTasksGroups runs one fetch at a time using static flags under a shared lock. A
 * replace request that arrives during a fetch is held back and re-run once that fetch ends.
 * Messenger subscriptions update rows when other users' assignments change. They also record a
 * newly created group, which is opened after the next completed load if that group is in the list.
 */
using MvvmCross;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;
using System;
using EasyStorage.Common.Modules.OperatorTask.OperatorTaskGroup;
using EasyStorage.Common.Modules.Sale.Sale;
using EasyStorage.Common.Modules.Warehouse.Location;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.Sale;
using EasyStorage.Mobile.Core.Infrastructure.SignalR;
using EasyStorage.Mobile.Core.Infrastructure.TimeZone;
using EasyStorage.Mobile.Core.Models.Messenger.OperatorTasks;
using EasyStorage.Mobile.Core.Models.OperatorTasks;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView.Filters;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Sale.Sale.Services;
using EasyStorage.Web.Client.Api.Mobile.Infrastructure.SignalR;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.CreateMultiGroupView.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView.ViewModels
{
    /// <summary>
    /// View model for the task group list; it builds requests from TasksFilterModel and Filter and
    /// turns response items into OperatorTaskGroupListRowModel rows.
    /// </summary>
    public class OperatorTasksGroupsViewModel : BaseViewModel
    {
        private readonly ISaleStateColorService _saleStateColorService;
        private readonly SaleIconService _saleIconService;
        private readonly TenantTimeService _tenantTimeService;
        /// <summary>
        /// Static, so a fetch running in any instance blocks fetches in every other instance; read
        /// and written only inside the Lock.
        /// </summary>
        private static bool _fetchingTasksGroups = false;
        /// <summary>
        /// Set when a replace fetch is asked for while another fetch runs; the running call clears
        /// it and then performs one replace fetch itself.
        /// </summary>
        private static bool _replacePending = false;
        /// <summary>
        /// Last created-group event from the messenger; consumed and cleared by
        /// CheckIfAnyTaskGroupHasBeenCreatedAndStartIt after a load.
        /// </summary>
        private OperatorTaskGroupHasBeenCreatedAndShouldBeStarted _operatorTaskGroupHasBeenCreatedAndShouldBeStartedEvent;
        private static readonly object Lock = new object();
        private MvvmCross.Plugin.Messenger.MvxSubscriptionToken _anyTaskGroupHasBeenCreatedSubscription;
        private MvvmCross.Plugin.Messenger.MvxSubscriptionToken _groupAssignmentChangedNotification;
        public bool MultiPickEnabled { get; private set; }
        /// <summary>
        /// Static backing field, so the filter choices are shared by all instances;
        /// CreateRequestModel and ShowTaskViewModel dereference it, so it must be set before either
        /// runs.
        /// </summary>
        private static OperatorTasksFilterOptionsModel _tasksFilterModel = null;
        public OperatorTasksFilterOptionsModel TasksFilterModel
        {
            get { return _tasksFilterModel; }
            set { SetProperty(ref _tasksFilterModel, value); }
        }
        private MvxObservableCollection<OperatorTaskGroupListRowModel> _operatorTasksGroups = new MvxObservableCollection<OperatorTaskGroupListRowModel>();
        public MvxObservableCollection<OperatorTaskGroupListRowModel> OperatorTasksGroups
        {
            get { return _operatorTasksGroups; }
            set { SetProperty(ref _operatorTasksGroups, value); }
        }

        private ICommand _operatorTaskGroupSelected;
        public ICommand OperatorTaskGroupSelected
        {
            get
            {
                // The lambda reads _filter when the command executes, so the search text current
                // at tap time goes to the opened group.
                return _operatorTaskGroupSelected ??= new MvxAsyncCommand<OperatorTaskGroupListRowModel>(async row => await OpenOperatorTaskGroup(row, _filter));
            }
        }
        /// <summary>
        /// Read from the paging options on every access, so Skip and Take in one request use the
        /// same value only if it does not change between the two reads.
        /// </summary>
        public int PageSize => BaseClassAggregatedService.PagingOptions.Value.DefaultDataPageSize;
        /// <summary>
        /// Count of non-empty pages loaded so far; CreateRequestModel multiplies it by PageSize to
        /// get Skip.
        /// </summary>
        private int _fetchedPages = 0;
        private int FetchedPages { get => _fetchedPages; set => SetProperty(ref _fetchedPages, value); }
        private string _filter;
        public string Filter
        {
            get => _filter;
            set
            {
                // The stored value is what GetScannedCodeIfContainsMarkers returns for the raw
                // input, not the raw input itself.
                SetProperty(ref _filter, value.GetScannedCodeIfContainsMarkers());
            }
        }

        public OperatorTasksGroupsViewModel(
            IBaseClassAggregatedService baseClassAggregatedService,
            ISaleStateColorService saleStateColorService,
            SaleIconService saleIconService,
            TenantTimeService tenantTimeService) : base(baseClassAggregatedService)
        {
            _saleStateColorService = saleStateColorService;
            _saleIconService = saleIconService;
            _tenantTimeService = tenantTimeService;
        }

        public override Task InitializeView()
        {
            // Read once from the server-side tenant settings each time the view initializes.
            MultiPickEnabled = BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MultiPickSettings.MultiPickEnabled;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Fetches the filter choices the filter UI offers; the token lets the caller cancel the
        /// HTTP call.
        /// </summary>
        public async Task<GetOperatorTasksFiltersOptionsResponse> GetFilterOptions(CancellationToken cancellationToken)
        {
            var response = await BaseClassAggregatedService.HttpApiClientFactory
                .GetMobileApiAuthorizedClient().Execute(
                    new GetOperatorTasksFiltersOptionsRequest(), 
                    cancellationToken);
            return response.ResponseData;
        }

        /// <summary>
        /// Loads one page, either replacing the list (replace is true, from page 0) or appending
        /// the next page after FetchedPages.
        /// </summary>
        public async Task GetOperatorTasksGroups(bool replace)
        {
            lock (Lock)
            {
                // If another fetch is running, an appending call is dropped, while a replacing
                // call is remembered in _replacePending so it is not lost.
                if (_fetchingTasksGroups)
                {
                    if (replace)
                    {
                        _replacePending = true;
                    }
                    return;
                }

                _fetchingTasksGroups = true;
            }
            try
            {
                // Example: with FetchedPages 3 an append asks for page 3, while a replace always
                // asks for page 0.
                int nextFetchedPage = FetchedPages;
                if (replace)
                {
                    nextFetchedPage = 0;
                }
                var request = CreateRequestModel(nextFetchedPage);
                var operatorTaskGroupsResponse = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
                    .Execute(request);

                if (operatorTaskGroupsResponse.Success)
                {
                    lock (Lock)
                    {
                        // The list and page counter change under the lock, so this does not
                        // overlap with the flag updates made by other calls.
                        ProcessOperatorTasksResponse(replace, operatorTaskGroupsResponse);
                    }
                }
                else
                {
                    // On failure the error code goes to the shared error handler, and the list and
                    // FetchedPages stay as they were.
                    BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(operatorTaskGroupsResponse.ErrorCode);
                }
            }
            finally
            {
                // Cleared in finally so that a thrown request does not block every later fetch.
                lock (Lock)
                {
                    _fetchingTasksGroups = false;
                }

            }

            bool replacePending;
            lock (Lock)
            {
                // The flag is read and reset in one locked step, so each pending replace triggers
                // exactly one re-run.
                replacePending = _replacePending;
                _replacePending = false;
            }
            if (replacePending)
            {
                // This call returns right after the re-run, so the created-group check happens
                // once, at the end of the re-run.
                await GetOperatorTasksGroups(true);
                return;
            }

            await CheckIfAnyTaskGroupHasBeenCreatedAndStartIt();
        }

        /// <summary>
        /// Turns the response items into rows and updates the list and page counter; a null
        /// ResponseData leaves both unchanged.
        /// </summary>
        private void ProcessOperatorTasksResponse(
            bool replace,
            EasyStorage.Common.Infrastructure.HttpClient.HttpResult<List<GetOperatorTasksRequest.GetOperatorTasksResponse>> operatorTaskGroupsResponse)
        {           
            var operatorTaskViewModelHeader = operatorTaskGroupsResponse.ResponseData;
            if (operatorTaskViewModelHeader != null)
            {
                var operatorTaskGroupListRowModels = new MvxObservableCollection<OperatorTaskGroupListRowModel>(
                    operatorTaskViewModelHeader.Select(g =>
                            new OperatorTaskGroupListRowModel(
                                g,
                                BaseClassAggregatedService.GlobalStateService,
                                BaseClassAggregatedService.LocalizationService,
                                BaseClassAggregatedService.ResourceService,
                                BaseClassAggregatedService.ColorService,
                                _saleStateColorService,
                                _saleIconService,
                                _tenantTimeService)
                             ));
                // A replace swaps in a new collection and resets the counter; an append adds to
                // the existing collection so bound views keep it.
                if (replace)
                {
                    FetchedPages = 0;
                    OperatorTasksGroups = operatorTaskGroupListRowModels;
                }
                else
                {
                    if (operatorTaskGroupListRowModels.Any())
                    {
                        OperatorTasksGroups.AddRange(operatorTaskGroupListRowModels);
                    }
                }

                // Only a non-empty page advances the counter. Example: replace with 20 rows gives
                // FetchedPages 1; an empty next page leaves it at 1, so the same Skip is asked for
                // again next time.
                if (operatorTaskGroupListRowModels.Any())
                {
                    FetchedPages += 1;
                }
            }
        }

        /// <summary>
        /// Builds the server query from the page index, the search text and the filter options
        /// switched on for mobile.
        /// </summary>
        private GetOperatorTasksRequest CreateRequestModel(int fetchedPages)
        {
            // Example: page index 2 with PageSize 20 gives Skip 40 and Take 20.
            var request = new GetOperatorTasksRequest()
            {
                UserId = BaseClassAggregatedService.GlobalStateService.UserData.Id,
                Skip = fetchedPages * PageSize,
                Take = PageSize,
                Filter = Filter,
              
                ShowIncompleteAllocationSales = TasksFilterModel.ShowPartiallyAllocatedSales,
                ShowAllocatedSales = TasksFilterModel.ShowAllocatedSales,
                ShowTasksFromOldestToEarliest = TasksFilterModel.ShowTasksFromOldestToEarliest,
            };
            // Each optional filter block sends only the ids of checked options, and only when its
            // filter is enabled for mobile.
            if (TasksFilterModel.EnableTaskGroupTypeFilterOnMobile)
            {
                request.TaskGroupTypes = TasksFilterModel.TaskGroupTypeOptions.Where(o => o.IsChecked)
                .Select(o => o.Id).ToList();
            }

            if (TasksFilterModel.EnablePickFilterOnMobile)
            {
                request.CarriersIds = TasksFilterModel.CarrierOptions.Where(o => o.IsChecked).Select(o => o.Id).ToList();
                request.SaleSourceIds = TasksFilterModel.SaleSourceOptions.Where(s => s.IsChecked).Select(o => o.Id).ToList();
                request.SaleTagIds = TasksFilterModel.SaleTagOptions.Where(s => s.IsChecked).Select(o => o.Id).ToList();
                request.SaleTypeIds = TasksFilterModel.TaskTypePickSaleTypeOptions.Where(o => o.IsChecked).Select(o => o.Id).ToList();
                // The single/multi flags are copied only if at least one is true; when both are
                // false the request keeps its own initial values for them.
                if (TasksFilterModel.ShowSingleSales || TasksFilterModel.ShowMultiPickSales)
                {
                    request.ShowSingleSales = TasksFilterModel.ShowSingleSales;
                    request.ShowMultiPickSales = TasksFilterModel.ShowMultiPickSales;
                }
                if (TasksFilterModel.ShowSalesWithSinglePieceOfProduct || TasksFilterModel.ShowSalesWithMultiplePiecesOfProduct)
                {
                    request.ShowSalesWithSinglePieceOfProduct = TasksFilterModel.ShowSalesWithSinglePieceOfProduct;
                    request.ShowSalesWithMultiplePiecesOfProduct = TasksFilterModel.ShowSalesWithMultiplePiecesOfProduct;
                }

            }

            if (TasksFilterModel.EnableWarehousesFilterOnMobile)
            {
                request.WarehouseIds = TasksFilterModel.WarehouseOptions.Where(o => o.IsChecked).Select(o => o.Id).ToList();
            }

            if (TasksFilterModel.EnableZonesFilterOnMobile)
            {
                request.ZonesIds = TasksFilterModel.ZoneOptions.Where(o => o.IsChecked).Select(o => o.Id).ToList();
            }

            if (TasksFilterModel.EnableLocationVerticalPlaceFilterOnMobile)
            {
                // The cast makes each element nullable, so ToList yields a list of
                // LocationVerticalPlace? values.
                request.LocationVerticalPlaceIds = TasksFilterModel.LocationVerticalPlaceOptions.Where(o => o.IsChecked).Select(o => (LocationVerticalPlace?)o.Id).ToList();
            }

            // The task-type switches are sent on every request, whether or not any other filter is
            // enabled.
            request.ShowPickMoveBasketTasks = TasksFilterModel.OperatorTaskGroupFilterTaskTypeShowPickMoveBasket;
            request.ShowPickTasks = TasksFilterModel.OperatorTaskGroupFilterTaskTypeShowPick;
            return request;
        }

        /// <summary>
        /// Opens the group named by the last created-group event if that group is among the loaded
        /// rows.
        /// </summary>
        private async Task CheckIfAnyTaskGroupHasBeenCreatedAndStartIt()
        {
            if (_operatorTaskGroupHasBeenCreatedAndShouldBeStartedEvent != null)
            {
                // The event is cleared before the lookup, so it is used once even when its group
                // is not in the current list.
                var tempEventReference = _operatorTaskGroupHasBeenCreatedAndShouldBeStartedEvent;
                _operatorTaskGroupHasBeenCreatedAndShouldBeStartedEvent = null;

                var fistOperatorTaskGroup = OperatorTasksGroups
                    .FirstOrDefault(g => g.Id == tempEventReference.GroupId);
                if (fistOperatorTaskGroup != null)
                {
                    await OpenOperatorTaskGroup(fistOperatorTaskGroup, Filter);
                }
            }
        }

        /// <summary>
        /// Public entry point for opening a row, used by the command and by the created-group
        /// check.
        /// </summary>
        public async Task OpenOperatorTaskGroup(
            OperatorTaskGroupListRowModel operatorTaskGroup,
            string filter)
        {
            await ShowTaskViewModel(operatorTaskGroup, filter);
        }

        /// <summary>
        /// Copies the row's header data and the filter state into a navigation parameter and shows
        /// the group's main view.
        /// </summary>
        private async Task ShowTaskViewModel(OperatorTaskGroupListRowModel operatorTaskGroup,
            string filter)
        {
            var taskViewModel = new OperatorTaskGroupHeaderInfoModel()
            {
                Id = operatorTaskGroup.Id,
                Type = operatorTaskGroup.Type,
                Name = operatorTaskGroup.Name,
                Description = operatorTaskGroup.Description,
                TasksFilterModelDto = TasksFilterModel.GetDtoModel(),
                CreationInClientTime = operatorTaskGroup.CreationInClientTime,
                IsMultiGroup = operatorTaskGroup.IsMultiGroup,
                Filter = filter,
                SaleIds = operatorTaskGroup.SaleIds,
                IsAnyOtherUserAssigned = !string.IsNullOrEmpty(operatorTaskGroup.OtherUserTaskPerformers),
                
            };
            // Sale-state and status fields are copied only for sale allocation groups; other types
            // leave them at their defaults.
            if (operatorTaskGroup.Type == OperatorTaskGroupType.SaleAllocation)
            {
                taskViewModel.SaleStateId = operatorTaskGroup.SaleStateId;
                // The sale state's enum name is used as the localization key for the displayed
                // text.
                taskViewModel.SaleStateText = BaseClassAggregatedService.LocalizationService.GetString(operatorTaskGroup.SaleStateId.ToString() ?? "");
                taskViewModel.SaleStateColor = GetSaleStateColor(operatorTaskGroup.SaleStateId);
                taskViewModel.IsOperatorTaskGroupStatus = operatorTaskGroup.IsOperatorTaskGroupStatus;
                taskViewModel.OperatorTaskGroupStatusColor = operatorTaskGroup.OperatorTaskGroupStatusColor;
                taskViewModel.OperatorTaskGroupStatusText = operatorTaskGroup.OperatorTaskGroupStatusText;
                taskViewModel.OtherUserTaskPerformers = operatorTaskGroup.OtherUserTaskPerformers;
                taskViewModel.OperatorTaskGroupMultiPickTypeId = operatorTaskGroup.OperatorTaskGroupMultiPickTypeId;
            }
            await ShowViewModel<OperatorTaskGroupMainViewModel, OperatorTaskGroupHeaderInfoModel>(taskViewModel);
        }

        /// <summary>
        /// Passes the lookup to the injected color service.
        /// </summary>
        private Color GetSaleStateColor(SaleState saleStateId)
        {
            return _saleStateColorService.GetSaleStateColor(saleStateId);
        }

        /// <summary>
        /// Subscribes to assignment-change notifications and to created-group events.
        /// </summary>
        public override void ConfigureSubscriptions()
        {
            _groupAssignmentChangedNotification = BaseClassAggregatedService
                .Messenger.Subscribe<SignalRReceivedMessage<MobileNotificationHubConfiguration.GroupAssignmentChangedNotification>>(m =>
                {
                    // Assignment changes are applied only when the tenant setting for marking
                    // groups opened by other users is on.
                    if (BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.OperatorTaskSettings.MarkTaskGroupAfterOtherUserOpensIt)
                    {
                        // The row is looked up by group id in the current list; notifications for
                        // groups not loaded are ignored.
                        var changedGroup = _operatorTasksGroups.FirstOrDefault(g => g.Id == m.Argument.OperatorTaskGroupId);
                        if (changedGroup != null)
                        {
                            // The row update runs on the UI thread because the row is bound to the
                            // view.
                            BaseClassAggregatedService.MainThreadSafeDispatcher.RunOnUIThread(() =>
                            {
                                changedGroup.UserGroupAssignmentChanged(m.Argument.AssignedToUsers);
                                return Task.CompletedTask;
                            });
                        }
                    }
                });
            
            //po utworzeniu grup multi tez sie subskrybuje i beda 2 subskrypcje a tego nie chcemy stad sprawdzenie
            if (_anyTaskGroupHasBeenCreatedSubscription == null)
            {
                // The handler only stores the event; opening waits until GetOperatorTasksGroups
                // finishes a load, so the new group can be found among the rows.
                _anyTaskGroupHasBeenCreatedSubscription = BaseClassAggregatedService.Messenger
                    .Subscribe<OperatorTaskGroupHasBeenCreatedAndShouldBeStarted>(m =>
                    {
                        _operatorTaskGroupHasBeenCreatedAndShouldBeStartedEvent = m;
                    });
            }

        }

        /// <summary>
        /// Navigates to the multi-group creation view.
        /// </summary>
        public async Task ShowCreateMultiGroupView()
        {
            await ShowViewModel<OperatorTaskCreateMultiGroupMainViewModel>();
        }

        /// <summary>
        /// Only the assignment subscription is disposed here; the created-group token is kept, and
        /// the null check above stops a second created-group subscription from being made.
        /// </summary>
        public override void DisposeSubscriptions()
        {
            _groupAssignmentChangedNotification.DisposeIfNotNull();
        }
        
        /// <summary>
        /// A new command is created on every read; executing it sets Filter to an empty string
        /// through the normal setter.
        /// </summary>
        public ICommand ClearFilter
        {
            get
            {
                _clearFilter = new MvxCommand(() =>
                {
                    Filter = string.Empty;
                });
                return _clearFilter;
            }
        }

        private ICommand _clearFilter;
    }
}
