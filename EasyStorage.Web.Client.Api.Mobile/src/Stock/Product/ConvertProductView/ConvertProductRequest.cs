/*
 * Request for a product conversion described by two ConvertProductInfo values, source and
 * destination. Each gives product, owner and amount, and may give a container and a location. Both
 * are set once in the constructor.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ConvertProductView
{
	public partial class ConvertProductRequest : EasyStorageApiRequest<ConvertProductResponse>
	{
		public ConvertProductRequest(ConvertProductInfo sourceInfo, ConvertProductInfo destinationInfo)
		{
			this.SourceInfo = sourceInfo;
			this.DestinationInfo = destinationInfo;
		}

		public ConvertProductInfo SourceInfo { get; }
		public ConvertProductInfo DestinationInfo { get; }

		public partial class ConvertProductInfo
		{
			/// <summary>
			/// ContainerId and LocationId are nullable and may be left out; productId, ownerId and
			/// amount are non-nullable and must be passed.
			/// </summary>
			public ConvertProductInfo(Guid productId, Guid? containerId, Guid? locationId, Guid ownerId, int amount)
			{
				this.ProductId = productId;
				this.ContainerId = containerId;
				this.LocationId = locationId;
				this.OwnerId = ownerId;
				this.Amount = amount;
			}

			public Guid ProductId { get; }
			public int Amount { get; }
			public Guid? ContainerId { get; }
			public Guid? LocationId { get; }
			public Guid OwnerId { get; }
		}
	}
}
