/*
 * Containers tab of the task group: the containers used by the parent task group, with where each
 * one is now and who handled it last, loaded from the mobile API each time the tab is shown.
 */
using System.Threading.Tasks;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView.ViewModels;

public class OperatorTaskGroupContainerListViewModel : ChildBaseViewModel<OperatorTaskGroupMainViewModel>
{
    private MvxObservableCollection<GetContainersListResponse.ContainerModel> _containers = new();

    public OperatorTaskGroupContainerListViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
    {
    }

    public MvxObservableCollection<GetContainersListResponse.ContainerModel> Containers
    {
        get => _containers;
        set => SetProperty(ref _containers, value);
    }

    public override async Task InitializeView()
    {
        await GetContainers();
    }

    private async Task GetContainers()
    {
        var result = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
            .Execute(new GetContainersListRequest(ParentViewModel.TaskGroupModel.Id));

        if (!result.Success)
        {
            BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(result.ErrorCode);
            return;
        }

        Containers = new MvxObservableCollection<GetContainersListResponse.ContainerModel>(
            result.ResponseData?.Containers ?? new());
    }
}
