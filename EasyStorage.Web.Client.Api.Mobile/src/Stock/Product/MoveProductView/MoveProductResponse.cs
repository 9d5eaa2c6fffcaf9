/*
 * Empty result of a move request; it carries no data.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.MoveProductView
{
	public partial class MoveProductResponse
	{
		public MoveProductResponse()
		{
		}
	}
}
