/*
 * Request holding a single OperatorTaskType, fixed at construction, whose generic base pairs it
 * with GetSkipReasonsResponse as the reply type.
 */
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Modules.OperatorTask.OperatorTask;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskBaseView
{
    public class GetSkipReasonsRequest : EasyStorageApiRequest<GetSkipReasonsResponse>
    {
        public OperatorTaskType TaskType { get; }

        public GetSkipReasonsRequest(OperatorTaskType taskType)
        {
            TaskType = taskType;
        }
    }
}
