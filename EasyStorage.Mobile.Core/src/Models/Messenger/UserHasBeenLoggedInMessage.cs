/*
 * MvvmCross messenger message carrying the authorization token model of the logged-in user; the
 * model stays settable after the message is created.
 */
using EasyStorage.Mobile.Core.Infrastructure.GlobalState;
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Models.Messenger;

public class UserHasBeenLoggedInMessage : MvxMessage
{
    public AuthorizationTokenModel User { get; set; }

    public UserHasBeenLoggedInMessage(object sender, AuthorizationTokenModel user) : base(sender)
    {
        User = user;
    }
}
