/*
 * Messenger message with no payload; only its type and sender carry meaning.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Models.Messenger.Control;

public class ContainerControlHasBeenFinished : MvxMessage
{
    public ContainerControlHasBeenFinished(object sender) : base(sender) { }
}
