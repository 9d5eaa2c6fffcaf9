/*
 * Messenger request whose DeliveryId is set after construction and stays Guid.Empty if never set.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess;

public class GetDeliveryContainersRequest : MvxMessage
{
    public GetDeliveryContainersRequest(object sender) : base(sender) { }
    public Guid DeliveryId { get; set; }
}
