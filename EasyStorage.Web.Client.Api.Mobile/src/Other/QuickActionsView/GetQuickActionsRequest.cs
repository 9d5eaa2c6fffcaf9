/*
 * Request carrying a single filter string, fixed at construction, and paired with
 * GetQuickActionsResponse.
 */
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Other.QuickActionsView
{
    public class GetQuickActionsRequest : EasyStorageApiRequest<GetQuickActionsResponse>
    {
        public string Filter { get; }

        public GetQuickActionsRequest(string filter)
        {
            Filter = filter;
        }
    }
}
