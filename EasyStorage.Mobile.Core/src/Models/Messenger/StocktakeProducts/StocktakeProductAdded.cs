/*
 * Internal messenger message about a stocktake product. The isNext argument becomes
 * HasNextProduct, and the product id and quantity stay null when omitted.
 */
using MvvmCross.Plugin.Messenger;
using System;

namespace EasyStorage.Mobile.Core.Models.Messenger.StocktakeProducts;

internal class StocktakeProductAdded : MvxMessage
{
    public bool HasNextProduct { get; }
    public Guid? ProductId { get; }
    public int? Quantity { get; }

    public StocktakeProductAdded(object sender, bool isNext, Guid? productId = null, int? quantity = null) : base(sender)
    {
        HasNextProduct = isNext;
        ProductId = productId;
        Quantity = quantity;
    }
}
