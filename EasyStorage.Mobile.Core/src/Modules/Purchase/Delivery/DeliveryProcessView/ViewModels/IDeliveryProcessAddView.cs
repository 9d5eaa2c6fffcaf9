/*
 * Declares two Action properties a view exposes to clear its product control and its storage
 * control.
 */
using System;

namespace EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.ViewModels;

public interface IDeliveryProcessAddView
{
    Action ClearProductControl { get; }
    Action ClearStorageControl { get; }
}
