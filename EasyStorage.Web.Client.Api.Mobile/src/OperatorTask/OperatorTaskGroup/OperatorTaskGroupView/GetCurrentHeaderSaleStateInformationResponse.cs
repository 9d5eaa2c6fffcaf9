/*
 * Reply holding a single sale state, whatever number of sale ids was sent.
 */
using EasyStorage.Common.Modules.Sale.Sale;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView
{
    public class GetCurrentHeaderSaleStateInformationResponse
    {
        public SaleState SaleState { get; set; }
    }
}
