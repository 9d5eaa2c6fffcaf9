/*
 * MvvmCross messenger message with no payload; subscribers receive only its type and sender.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Models.Messenger;

public class UserHasBeenLoggedOutMessage : MvxMessage
{
    public UserHasBeenLoggedOutMessage(object sender) : base(sender)
    {

    }
}
