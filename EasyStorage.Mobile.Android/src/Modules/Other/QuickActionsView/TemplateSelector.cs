/*
 * Chooses a list row layout from the quick action item's runtime type, and uses that layout
 * resource id directly as the view type.
 */
using System;
using System.Collections.Generic;
using EasyStorage.Mobile.Core.Modules.Other.QuickActionsView.ViewModels;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;

namespace EasyStorage.Mobile.Android.Modules.Other.QuickActionsView
{
    public class TemplateSelector : IMvxTemplateSelector
    {
        /// <summary>
        /// Lookup is by exact type: any other item type throws KeyNotFoundException, and a null
        /// item throws on GetType.
        /// </summary>
        private readonly Dictionary<Type, int> _typeMapping = new()
        {
            {typeof(BasketItemViewModel), Resource.Layout.fragment_quick_action_storage_view},
            {typeof(SaleItemViewModel), Resource.Layout.fragment_quick_action_sales_view}
        };

        public int GetItemViewType(object forItemObject)
        {
            return _typeMapping[forItemObject.GetType()];
        }

        public int GetItemLayoutId(int fromViewType)
        {
            // Identity mapping, because the view type already is the layout id.
            return fromViewType;
        }

        public int ItemTemplateId { get; set; }
    }
}
