/*
 * Request to change a product's inventory in a destination storage, with expiration date, batch
 * number and manufacturing date that may each be null. Unlike most requests here, it uses settable
 * properties and no constructor.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ChangeProductInventoryView
{
	public partial class ChangeProductInventoryRequest : EasyStorageApiRequest<ChangeProductInventoryResponse>
	{
		public Guid ProductId { get; set; }
		public int Quantity { get; set; }
		public Guid DestinationStorageId { get; set; }
		public DateTime? ExpirationDate { get; set; }
		public string BatchNumber { get; set; }
		public DateTime? ManufacturingDate { get; set; }
	}
}
