/*
 * Result of completing a delivery, holding one business-logic exception property that stays null
 * unless set.
 */
using EasyStorage.Common.Infrastructure.Exceptions;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView
{
	public partial class CompleteDeliveryResponse
	{
		public EasyStorageBusinessLogicBaseException ReleaseAllContainersBaseException { get; set; }
	}
}
