/*
 * Messenger message carrying one payload received from the SignalR hub, with the receiving client
 * as sender.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Infrastructure.SignalR;

public class SignalRReceivedMessage<T> : MvxMessage
{
    public T Argument { get; }

    public SignalRReceivedMessage(object sender, T argument) : base(sender)
    {
        Argument = argument;
    }
}
