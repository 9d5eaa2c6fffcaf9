/*
 * Request to delete the storage with the given id; its generic argument binds it to
 * DeleteStorageResponse.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView
{
	public partial class DeleteContainerRequest : EasyStorageApiRequest<DeleteStorageResponse>
	{
		public DeleteContainerRequest(Guid storageId)
		{
			StorageId = storageId;
		}

		public Guid StorageId { get; }
	}
}
