/*
 * MvvmCross messenger message with no payload; subscribers receive only its type and sender.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Models.Messenger;

public class ResetProductsListMessage : MvxMessage
{
    public ResetProductsListMessage(object sender) : base(sender)
    {

    }
}
