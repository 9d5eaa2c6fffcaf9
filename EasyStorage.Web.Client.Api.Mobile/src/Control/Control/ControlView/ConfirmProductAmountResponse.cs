
/*
 * Reply with the same three members as ConfirmProductAmountOnContainerResponse: success, sale
 * cancelled and a nullable package weight.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class ConfirmProductAmountResponse
    {
        public bool Success { get; set; }
        public bool SaleWasCancelled { get; set; }
        public decimal? DispatchPackageTotalWeight { get; set; }
    }
}
