/*
 * Empty result of creating a put-away task; it carries no data.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView
{
	public partial class CreatePutAwayTaskResponse
	{
		public CreatePutAwayTaskResponse()
		{
		}
	}
}
