/*
 * View model for an operator task group screen. It takes the group header model when prepared and
 * announces opening and leaving the group through SignalR send messages on the messenger. It also
 * reacts to messenger events and loads the group's tasks page by page. GetOperatorTasks either
 * uses a task page another component has already published, or calls the API with a request built
 * by GetTasksByGroupRequest from FetchedPages and PageSize, then replaces or extends
 * OperatorTasks. A static lock and flag, shared by every instance, stop a second unforced load
 * from starting while one is running.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Modules.Sale.Sale;
using EasyStorage.Common.Modules.OperatorTask.OperatorTaskGroup;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.Sale;
using EasyStorage.Mobile.Core.Infrastructure.SignalR;
using EasyStorage.Mobile.Core.Models.Messenger.OperatorTasks;
using EasyStorage.Mobile.Core.Models.OperatorTasks;
using EasyStorage.Mobile.Core.Modules.Sale.Sale.Services;
using EasyStorage.Web.Client.Api.Mobile.Infrastructure.SignalR;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System.Drawing;
using System.Threading;
using static EasyStorage.Web.Client.Api.Mobile.Infrastructure.SignalR.MobileNotificationHubConfiguration;
using static EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView.ViewModels.OperatorTaskGroupTasksViewModel;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView.ViewModels;

public class OperatorTaskGroupMainViewModel : ParentBaseViewModel<OperatorTaskGroupHeaderInfoModel>
{
    /// <summary>
    /// Static, so the guard spans all instances: a load in one instance makes an unforced
    /// GetOperatorTasks in another return at once until the first finishes.
    /// </summary>
    private static readonly object Lock = new();
    private static bool _fetchingTasks = false;

    /// <summary>
    /// A task page delivered through the messenger; the next GetOperatorTasks uses it once instead
    /// of calling the API, then clears it.
    /// </summary>
    private OperatorTasksFromGroupAlreadyFetched _operatorTasksAlreadyFetched;

    private readonly ISaleStateColorService _saleStateColorService;
    private readonly SaleIconService _saleIconService;

    private MvxSubscriptionToken _getOperatorTaskGroupHeaderToken;
    private MvxSubscriptionToken _operatorTaskGroupCloseToken;
    private MvxSubscriptionToken _assignTasksOperationCompletedToken;
    private MvxSubscriptionToken _groupAssignmentChangedNotification;
    private MvxSubscriptionToken _operatorTasksAlreadyFetchedToken;

    private OperatorTaskGroupHeaderInfoModel _taskGroupModel;
    public OperatorTaskGroupHeaderInfoModel TaskGroupModel
    {
        get => _taskGroupModel;
        set => SetProperty(ref _taskGroupModel, value, nameof(TaskGroupModel));
    }

    private MvxObservableCollection<OperatorTaskListRowModel> _operatorTasks = new MvxObservableCollection<OperatorTaskListRowModel>();
    public MvxObservableCollection<OperatorTaskListRowModel> OperatorTasks
    {
        get => _operatorTasks;
        set => SetProperty(ref _operatorTasks, value, nameof(OperatorTasks));
    }

    /// <summary>
    /// Read from the paging options on every access, so Skip and Take are always computed with the
    /// current value.
    /// </summary>
    public int PageSize => BaseClassAggregatedService.PagingOptions.Value.DefaultDataPageSize;

    private int _fetchedPages;
    /// <summary>
    /// Count of pages appended since the last replace; GetTasksByGroupRequest multiplies it by
    /// PageSize to get Skip.
    /// </summary>
    private int FetchedPages
    {
        get => _fetchedPages;
        set => SetProperty(ref _fetchedPages, value, nameof(FetchedPages));
    }

    private string _filter;
    public string Filter
    {
        get => _filter;
        // The assigned value goes through GetScannedCodeIfContainsMarkers before it is stored, so
        // Filter can differ from what the view wrote.
        set => SetProperty(
            ref _filter,
            value.GetScannedCodeIfContainsMarkers(),
            nameof(Filter));
    }

    /// <summary>
    /// When more tasks are assigned this event fires, so it is needed to scroll down so the user sees all the assigned tasks - because
    /// it is useful when there are more tasks and the user needs to scroll down to see more
    /// </summary>
    public event EventHandler ScrollToTasksPageEvent;

    public OperatorTaskGroupMainViewModel(
        IBaseClassAggregatedService baseClassAggregatedService,
        ISaleStateColorService saleStateColorService,
        SaleIconService saleIconService) : base(baseClassAggregatedService)
    {
        _saleStateColorService = saleStateColorService;
        _saleIconService = saleIconService;
    }

    #region Task group

    /// <summary>
    /// Makes no API call; it only publishes a send message carrying the group id and the current
    /// user's id and name.
    /// </summary>
    public void OpenGroup()
    {
        BaseClassAggregatedService.Messenger.Publish(new SignalRSendMessage<GroupStartedNotification>(
            this,
            new GroupStartedNotification
            {
                OperatorTaskGroupId = TaskGroupModel.Id,
                User = new AssignmentUserModel
                {
                    Id = BaseClassAggregatedService.GlobalStateService.UserData.Id,
                    UserName = BaseClassAggregatedService.GlobalStateService.UserData.UserName
                }
            }));
    }

    /// <summary>
    /// The leave request is awaited before the left notification is published, and its response is
    /// not inspected.
    /// </summary>
    public async Task LeaveGroup()
    {
        await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(
            new LeaveOperatorTaskGroupRequest(TaskGroupModel.Id));

        BaseClassAggregatedService.Messenger.Publish(new SignalRSendMessage<GroupLeftNotification>(
            this,
            new GroupLeftNotification
            {
                OperatorTaskGroupId = TaskGroupModel.Id,
                User = new AssignmentUserModel
                {
                    Id = BaseClassAggregatedService.GlobalStateService.UserData.Id,
                    UserName = BaseClassAggregatedService.GlobalStateService.UserData.UserName
                }
            }));
    }

    /// <summary>
    /// Most members read TaskGroupModel, so this must run before they are used.
    /// </summary>
    protected override void PrepareViewModel(OperatorTaskGroupHeaderInfoModel model)
        => TaskGroupModel = model;

    /// <summary>
    /// The back-press action runs first and synchronously, so leaving the group over the network
    /// happens after it.
    /// </summary>
    public async Task OnBackPressed(Action backPressedActivityImpl)
    {
        backPressedActivityImpl();
        await LeaveGroup();
    }

    #endregion

    #region Messenger

    public override void ConfigureSubscriptions()
    {
        // GetOperatorTasks publishes this message for information-type groups, which refreshes the
        // header after each load.
        _getOperatorTaskGroupHeaderToken = BaseClassAggregatedService
            .Messenger.Subscribe<GetOperatorTaskGroupHeader>(async (x) => await GetHeaderInfo());

        _operatorTaskGroupCloseToken = BaseClassAggregatedService
            .Messenger.Subscribe<OperatorTaskGroupCloseEvent>(async (m) => await Close());

        // Lets the view scroll to the tasks page when an assign operation reports completion.
        _assignTasksOperationCompletedToken = BaseClassAggregatedService
            .Messenger.Subscribe<AssignTasksOperationCompletedRequest>((m) =>
            {
                ScrollToTasksPageEvent?.Invoke(this, EventArgs.Empty);
            });

        _groupAssignmentChangedNotification = BaseClassAggregatedService
            .Messenger.Subscribe<SignalRReceivedMessage<GroupAssignmentChangedNotification>>((m) =>
            {
                // Acts only when the tenant setting is on and the notification is for this group;
                // other groups' notifications are ignored.
                if (BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings
                        .OperatorTaskSettings.MarkTaskGroupAfterOtherUserOpensIt
                    && TaskGroupModel.Id == m.Argument.OperatorTaskGroupId)
                {
                    BaseClassAggregatedService.MainThreadSafeDispatcher.RunOnUIThread(() =>
                    {
                        // Must be done to refresh text and text color
                        TaskGroupModel.IsAnyOtherUserAssigned = m.Argument.AssignedToUsers.Any(u =>
                            u.Id != BaseClassAggregatedService.GlobalStateService.UserData.Id);
                        return Task.CompletedTask;
                    });
                }
            });

        // Only stored here; it is consumed on the next GetOperatorTasks call.
        _operatorTasksAlreadyFetchedToken = BaseClassAggregatedService.Messenger.Subscribe<OperatorTasksFromGroupAlreadyFetched>((e) =>
        {
            _operatorTasksAlreadyFetched = e;
        });
    }

    public override void DisposeSubscriptions()
    {
        _getOperatorTaskGroupHeaderToken.DisposeIfNotNull();
        _operatorTaskGroupCloseToken.DisposeIfNotNull();
        _assignTasksOperationCompletedToken.DisposeIfNotNull();
        _groupAssignmentChangedNotification.DisposeIfNotNull();
        _operatorTasksAlreadyFetchedToken.DisposeIfNotNull();
    }

    #endregion

    #region API

    /// <summary>
    /// Only pick-type groups are refreshed; on a failed response the header text and color keep
    /// their previous values.
    /// </summary>
    public async Task GetHeaderInfo()
    {
        if (TaskGroupModel.IsOperatorTaskGroupIsPickType)
        {
            var response = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
                .Execute(
                    new GetCurrentHeaderSaleStateInformationRequest
                    {
                        SaleIds = TaskGroupModel.SaleIds
                    });

            if (response.Success)
            {
                // The sale state enum's name is used as the localization key.
                var s = BaseClassAggregatedService.LocalizationService.GetString($"{response.ResponseData.SaleState}");
                TaskGroupModel.SaleStateText = s;
                TaskGroupModel.SaleStateColor = GetSaleStateColor(response.ResponseData.SaleState);
            }
        }
    }

    private Color GetSaleStateColor(SaleState saleStateId)
    {
        return _saleStateColorService.GetSaleStateColor(saleStateId);
    }

    /// <summary>
    /// Loads one page of tasks. With replace true it starts again from page zero and swaps the
    /// whole collection; otherwise it appends the next page.
    /// </summary>
    public async Task GetOperatorTasks(bool replace, bool forceRequest = false)
    {
        lock (Lock)
        {

            // forceRequest skips the in-progress check, so a forced load can overlap another one;
            // whichever finishes last clears the flag.
            if (_fetchingTasks && !forceRequest)
            {
                return;
            }

            _fetchingTasks = true;
        }

        GetTasksByGroupResponse tasksByGroup = null;

        // A pre-fetched page with null OperatorTasks yields null Tasks, so the list and counts
        // stay unchanged.
        if (_operatorTasksAlreadyFetched != null)
        {
            tasksByGroup = new GetTasksByGroupResponse
            {
                Tasks = _operatorTasksAlreadyFetched.OperatorTasks?.Rows,
                TotalCount = _operatorTasksAlreadyFetched.OperatorTasks?.RowsTotalCount ?? 0
            };
            _operatorTasksAlreadyFetched = null;
        }
        else
        {
            // The request is built from FetchedPages as it stands now, before any update from this
            // load.
            var result = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(GetTasksByGroupRequest(replace));

            if (result.Success)
            {
                if (result.ResponseData?.Tasks != null)
                {
                    tasksByGroup = result.ResponseData;
                }
            }
        }

        lock (Lock)
        {
            // Null tasks, from a failed call or empty response data, leave the collection and the
            // page count untouched.
            if (tasksByGroup?.Tasks != null)
            {
                var list = new MvxObservableCollection<OperatorTaskListRowModel>();

                if (tasksByGroup.Tasks.Any())
                {
                    // Each row receives its index within this page and the total count reported by
                    // the response.
                    list.AddRange(tasksByGroup.Tasks.Select((t, i) => new OperatorTaskListRowModel(t, TaskGroupModel.SaleStateId, BaseClassAggregatedService.GlobalStateService.UserData.Id,
                        BaseClassAggregatedService.LocalizationService, BaseClassAggregatedService.ResourceService, BaseClassAggregatedService.ColorService, _saleIconService, tasksByGroup.TotalCount, i)));

                    TaskGroupModel.CountOfOperatorTasks = tasksByGroup.TotalCount;
                }
                else if (replace)
                {
                    // An empty replace result still updates the count, for example to 0 after
                    // filtering; an empty appended page leaves it as it was.
                    TaskGroupModel.CountOfOperatorTasks = tasksByGroup.TotalCount;
                }

                // Replace assigns a new collection, which raises a property change for
                // OperatorTasks; append adds to the existing collection instead.
                if (replace)
                {
                    FetchedPages = 0;
                    OperatorTasks = list;
                }
                else if (list.Any())
                {
                    OperatorTasks.AddRange(list);
                }

                // Example: a replace that returns 20 rows sets FetchedPages to 0 then 1, so the
                // next append skips 1 × PageSize rows.
                if (list.Any()) FetchedPages++;
            }

            if (TaskGroupModel.Type == OperatorTaskGroupType.GROUP_FOR_INFORMATION)
            {
                BaseClassAggregatedService.Messenger.Publish(new GetOperatorTaskGroupHeader(this));
            }

            // Cleared inside the lock so that another caller's check sees a consistent value.
            _fetchingTasks = false;
        }
    }

    /// <summary>
    /// Example: FetchedPages 2 and PageSize 20 give Skip 40 and Take 20; with replace, Skip is 0.
    /// The other filter fields are copied from the group's TasksFilterModelDto.
    /// </summary>
    public GetTasksByGroupRequest GetTasksByGroupRequest(bool replace)
    {
        var skipIndex = FetchedPages;

        if (replace)
        {
            skipIndex = 0;
        }

        var request = new GetTasksByGroupRequest
        {
            Filter = new()
            {
                Skip = skipIndex * PageSize,
                Take = PageSize,
                TaskGroupId = TaskGroupModel.Id,
                Filter = Filter,
                TaskGroupTypes = TaskGroupModel.TasksFilterModelDto.TaskGroupTypes,
                ZonesIds = TaskGroupModel.TasksFilterModelDto.ZonesIds,
                LocationVerticalPlaceIds = TaskGroupModel.TasksFilterModelDto.LocationVerticalPlaceIds,
                ShowPickMoveBasketTasks = TaskGroupModel.TasksFilterModelDto.ShowPickMoveBasketTasks,
                ShowPickTasks = TaskGroupModel.TasksFilterModelDto.ShowPickTasks
            }
        };
        return request;
    }

    #endregion
}
