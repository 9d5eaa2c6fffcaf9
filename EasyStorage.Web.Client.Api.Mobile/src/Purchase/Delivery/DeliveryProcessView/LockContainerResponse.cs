/*
 * Empty reply for LockContainerRequest, carrying no fields.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView
{
    public class LockContainerResponse
    {
    }
}
