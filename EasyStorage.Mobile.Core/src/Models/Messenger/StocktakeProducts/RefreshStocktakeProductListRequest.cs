/*
 * MvvmCross messenger message with no payload; subscribers react to its type and sender only.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Models.Messenger.StocktakeProducts;

public class RefreshStocktakeProductListRequest : MvxMessage
{
    public RefreshStocktakeProductListRequest(object sender) : base(sender)
    {
    }
}
