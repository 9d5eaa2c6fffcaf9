/*
 * Declares two Action properties a view exposes to clear its product control and its storage
 * control.
 */
using System;

namespace EasyStorage.Mobile.Core.Modules.Stock.Products.ChangeProductInventoryView.ViewModels;

public interface IChangeProductInventoryView
{
    Action ClearProductControl { get; }
    Action ClearStorageControl { get; }
}
