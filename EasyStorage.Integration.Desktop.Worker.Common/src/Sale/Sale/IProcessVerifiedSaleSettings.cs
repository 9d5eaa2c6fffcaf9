/*
 * A marker interface with no members, so implementing it demands nothing.
 */
namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale;

public interface IProcessVerifiedSaleSettings
{
}
