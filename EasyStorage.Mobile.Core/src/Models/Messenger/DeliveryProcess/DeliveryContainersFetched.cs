/*
 * MvvmCross messenger message that hands subscribers a list of delivery storage models from the
 * delivery-process API response. The list is stored by reference, so a null list or later changes
 * made by the sender reach subscribers unchanged.
 */
using MvvmCross.Plugin.Messenger;
using EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView;
using System.Collections.Generic;

namespace EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess;

public class DeliveryContainersFetched : MvxMessage
{
    public DeliveryContainersFetched(object sender, List<GetDeliveryContainersResponse.DeliveryStorageModel> deliveryContainers)
        : base(sender)
    {
        DeliveryContainers = deliveryContainers;
    }

    public List<GetDeliveryContainersResponse.DeliveryStorageModel> DeliveryContainers { get; }
}
