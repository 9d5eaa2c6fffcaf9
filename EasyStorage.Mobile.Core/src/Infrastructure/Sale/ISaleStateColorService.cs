/*
 * Declares a mapping from a sale state to the System.Drawing.Color used for it.
 */
using System.Drawing;

namespace EasyStorage.Mobile.Core.Infrastructure.Sale;

public interface ISaleStateColorService
{
    Color GetSaleStateColor(EasyStorage.Common.Modules.Sale.Sale.SaleState saleStateId);
}
