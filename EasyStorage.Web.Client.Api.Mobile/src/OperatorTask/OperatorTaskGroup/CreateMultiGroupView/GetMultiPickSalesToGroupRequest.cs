/*
 * Paging request for multi-pick sales to group; Skip and Take are plain ints set once, with no
 * range checks here.
 */
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.CreateMultiGroupView
{
    public class GetMultiPickSalesToGroupRequest : EasyStorageApiRequest<GetMultiPickSalesToGroupResponse>
    {
        public int Skip { get; }
        public int Take { get; }
        public GetMultiPickSalesToGroupRequest(int skip, int take)
        {
            Skip = skip;
            Take = take;
        }
    }
}
