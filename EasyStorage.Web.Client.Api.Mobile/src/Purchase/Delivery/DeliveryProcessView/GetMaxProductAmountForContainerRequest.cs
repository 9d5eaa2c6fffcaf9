/*
 * Request for the maximum amount of one product for a container, keyed by ProductId and
 * ContainerId, both fixed in the constructor.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView
{
	public partial class GetMaxProductAmountForContainerRequest : EasyStorageApiRequest<GetMaxProductAmountForContainerResponse>
	{
		public Guid ProductId { get; }
		public Guid ContainerId { get; }
		public GetMaxProductAmountForContainerRequest(Guid productId, Guid containerId)
		{
			this.ProductId = productId;
			this.ContainerId = containerId;
		}
	}
}
