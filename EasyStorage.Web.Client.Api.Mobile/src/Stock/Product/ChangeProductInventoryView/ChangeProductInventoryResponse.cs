/*
 * Empty result of a change-inventory request; it carries no data.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ChangeProductInventoryView
{
	public partial class ChangeProductInventoryResponse
	{
		public ChangeProductInventoryResponse()
		{
		}
	}
}
