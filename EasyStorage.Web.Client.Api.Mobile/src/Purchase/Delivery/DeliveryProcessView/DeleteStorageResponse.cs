/*
 * Result of a delete request, reporting only whether it succeeded.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView
{
	public partial class DeleteStorageResponse
	{
		public bool IsSuccess { get; set; }
	}
}
