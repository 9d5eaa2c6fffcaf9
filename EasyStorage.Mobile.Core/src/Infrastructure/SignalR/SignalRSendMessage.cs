/*
 * Messenger message whose Param the SignalR client forwards to the hub under T's type name.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Infrastructure.SignalR;

public class SignalRSendMessage<T> : MvxMessage
{
    public T Param { get; }

    public SignalRSendMessage(object sender, T param) : base(sender)
    {
        Param = param;
    }
}
