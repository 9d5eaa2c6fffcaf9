/*
 * Empty result of a move between warehouses; it carries no data.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.MoveProductBetweenWarehousesView
{
	public partial class MoveProductBetweenWarehousesResponse
	{
		public MoveProductBetweenWarehousesResponse()
		{
		}
	}
}
