/*
 * Carries no data: an empty parameter object for adding deliveries.
 */
namespace EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.ViewModels
{
    public class DeliveryProcessAddParameter
    {
        public DeliveryProcessAddParameter()
        {
        }
    }
}
