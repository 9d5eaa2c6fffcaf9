/*
 * Request carrying one skip reason code string; its reply holds a single reason rather than a
 * list.
 */
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPickView
{
    public class GetPickTaskSkipReasonsRequest : EasyStorageApiRequest<GetPickTaskSkipReasonsResponse>
    {
        public string SkipReasonCode { get; }
        
        public GetPickTaskSkipReasonsRequest(string skipReasonCode)
        {
            SkipReasonCode = skipReasonCode;
        }
    }
}
