/*
 * Messenger message carrying a fetched sequence of multi-pick sales, stored as given and not
 * copied.
 */
using EasyStorage.Mobile.Core.Models.Sale;
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Models.Messenger.Control;

public class SalesListFetched : MvxMessage
{
    public IEnumerable<SaleInControlMultiPickModel> SalesList { get; }

    public SalesListFetched(object sender, IEnumerable<SaleInControlMultiPickModel> saleProductsStats) : base(sender)
    {
        SalesList = saleProductsStats;
    }
}
