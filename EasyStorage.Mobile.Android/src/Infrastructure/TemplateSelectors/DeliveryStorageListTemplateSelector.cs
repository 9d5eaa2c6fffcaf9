/*
 * Picks the header layout or the row layout for each delivery storage list item in a RecyclerView.
 */
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.Models;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;

namespace EasyStorage.Mobile.Android.Infrastructure.TemplateSelectors
{
    public class DeliveryStorageListTemplateSelector : MvxTemplateSelector<DeliveryStorageListRowModel>
    {
        public override int GetItemLayoutId(int fromViewType)
        {
            // The view type chosen below is itself the layout resource id, so it is returned
            // unchanged.
            return fromViewType;
        }

        protected override int SelectItemViewType(DeliveryStorageListRowModel forItemObject)
        {
            return forItemObject.IsHeader ? Resource.Layout.view_delivery_storage_header : Resource.Layout.view_delivery_storage_row;
        }
    }
}
