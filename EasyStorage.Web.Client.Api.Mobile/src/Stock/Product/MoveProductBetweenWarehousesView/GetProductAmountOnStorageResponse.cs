/*
 * Result holding one integer amount, zero unless the property is set.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.MoveProductBetweenWarehousesView
{
	public partial class GetProductAmountOnStorageResponse
	{
		public int Amount { get; set; }
	}
}
