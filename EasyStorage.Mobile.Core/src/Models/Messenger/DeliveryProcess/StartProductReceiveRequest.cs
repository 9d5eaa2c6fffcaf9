/*
 * Messenger request whose ProductCode is set after construction and stays null if never set.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess;

public class StartProductReceiveRequest : MvxMessage
{
    public StartProductReceiveRequest(object sender) : base(sender) { }
    public string ProductCode { get; set; }
}
