/*
 * Messenger message whose only payload is a read-only container id set at construction.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Models.Messenger.Control;

public class GetDispatchedContainerProductsRequest : MvxMessage
{
    public Guid ContainerId { get; }

    public GetDispatchedContainerProductsRequest(object sender, Guid containerId) : base(sender)
    {
        ContainerId = containerId;
    }
}
