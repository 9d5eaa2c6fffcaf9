/*
 * Messenger message published after shared server data is stored. It carries only the sender.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Infrastructure.GlobalState
{
    public class SharedDataFromServerSetMessage : MvxMessage
    {
        public SharedDataFromServerSetMessage(object sender) : base(sender)
        {
        }
    }
}
