/*
 * MvvmCross messenger message that carries a zone model to subscribers; the zone stays settable
 * after the message is built.
 */
using EasyStorage.Mobile.Core.Models.Shared;
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Models.Messenger;

public class ControlZoneChangedMessage : MvxMessage
{
    public ZoneModel Zone { get; set; }

    public ControlZoneChangedMessage(object sender, ZoneModel zone)
        : base(sender)
    {
        Zone = zone;
    }
}
