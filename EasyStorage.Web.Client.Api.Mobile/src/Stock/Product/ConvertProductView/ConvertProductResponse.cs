/*
 * Empty result of a convert request; it carries no data.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ConvertProductView
{
	public partial class ConvertProductResponse
	{
		public ConvertProductResponse()
		{
		}
	}
}
