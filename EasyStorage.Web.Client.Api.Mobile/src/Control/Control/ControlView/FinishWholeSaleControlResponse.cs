/*
 * The answer to finishing a whole sale's control: a success flag and whether the sale was
 * cancelled.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class FinishWholeSaleControlResponse
    {
        public bool Success { get; set; }
        public bool SaleWasCancelled { get; set; }
    }
}
