/*
 * Picks a row layout for each list item and uses that layout id as the view type. Dispatch
 * containers get a header or item layout, and every other object gets the sale item layout.
 */
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.TemplateSelectors;

public class ControlSaleTemplateSelector : MvxTemplateSelector<object>
{   
    public override int GetItemLayoutId(int fromViewType)
    {
        // The view type already is a layout resource id, so it is returned unchanged.
        return fromViewType;
    }

    protected override int SelectItemViewType(object forItemObject)
    {
        if (forItemObject is DispatchContainerToDisplay container)
        {
            if (container.IsHeaderItem)
            {
                return Resource.Layout.control_dispatch_item_header;
            }
            return Resource.Layout.control_dispatch_item;
        }
        
        return Resource.Layout.control_sale_item;
    }
}
