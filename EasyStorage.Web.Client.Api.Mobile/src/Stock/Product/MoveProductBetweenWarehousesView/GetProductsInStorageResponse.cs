/*
 * Products in a storage by Guid Id only, a separate class from the same-named ones in other
 * namespaces.
 */
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.MoveProductBetweenWarehousesView
{
	public partial class GetProductsInStorageResponse
	{
		public List<ProductInStorage> ProductsInStorage { get; set; }

		public partial class ProductInStorage
		{
			public Guid Id { get; set; }
		}
	}
}
