/*
 * Messenger message carrying a product id and the quantity controlled for it, both read-only after
 * construction.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Models.Messenger.Control;

public class ControlSaleProductConfirmedRequest : MvxMessage
{
    public Guid ProductId { get; }
    public int QuantityControlled { get; }

    public ControlSaleProductConfirmedRequest(object sender, Guid productId, int quantityControlled) : base(sender)
    {
        ProductId = productId;
        QuantityControlled = quantityControlled;
    }
}
