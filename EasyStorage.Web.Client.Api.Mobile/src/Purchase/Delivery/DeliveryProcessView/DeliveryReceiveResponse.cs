/*
 * Result of a receive request: IsValid plus separate outcome flags. Each is a bool that stays
 * false unless the sender sets it, and nothing here stops several being true at once.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView
{
	public partial class DeliveryReceiveResponse
	{
		public bool IsValid { get; set; }
        public bool ReceivedMoreThanOrdered { get; set; }
        public bool CannotReceiveMoreThanOrdered { get; set; }
        public bool ContainerIsInvalidSinceItsUsedInOtherDelivery { get; set; }
        public bool StorageNotUsedInCurrentDelivery { get; set; }
        public bool ProductNotReceivedOnStorageInCurrentDelivery { get; set; }
        public bool AllProductsReceived { get; set; }

    }
}
