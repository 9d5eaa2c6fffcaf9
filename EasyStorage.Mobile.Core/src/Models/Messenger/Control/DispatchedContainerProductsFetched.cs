/*
 * Messenger message carrying product statistics; Products keeps the given sequence as is, so a
 * lazy query runs again each time it is enumerated.
 */
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Models.Messenger.Control;

public class DispatchedContainerProductsFetched : MvxMessage
{
    public IEnumerable<SaleProductStatViewModel> Products { get; set; }

    public DispatchedContainerProductsFetched(object sender, IEnumerable<SaleProductStatViewModel> products) : base(sender)
    {
        Products = products;
    }
}
