/*
 * Messenger request to refresh a container list; the stats list is optional and stays null when
 * omitted, so subscribers must handle null.
 */
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Models.Messenger.Control;

public class RefreshSelectedControlSaleContainersList : MvxMessage
{
    public List<SaleProductStatViewModel> SaleProductsStats { get; }

    public RefreshSelectedControlSaleContainersList(object sender, List<SaleProductStatViewModel> containerSaleProductsStats = null) : base(sender)
    {
        SaleProductsStats = containerSaleProductsStats;
    }
}
