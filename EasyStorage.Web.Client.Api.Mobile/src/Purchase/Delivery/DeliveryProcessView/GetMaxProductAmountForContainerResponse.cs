/*
 * Result holding one integer amount, zero unless the property is set.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView
{
	public partial class GetMaxProductAmountForContainerResponse
	{
		public int Amount { get; set; }
	}
}
