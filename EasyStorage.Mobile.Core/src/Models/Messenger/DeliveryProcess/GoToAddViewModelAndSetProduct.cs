/*
 * Messenger message carrying one product autocomplete item, fixed at construction, for a
 * subscriber to preset.
 */
using EasyStorage.Mobile.Core.Models.Product;
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess;

public class GoToAddViewModelAndSetProduct : MvxMessage
{
    public ProductAutocompleteItemModel Product { get; }

    public GoToAddViewModelAndSetProduct(object sender, ProductAutocompleteItemModel product) : base(sender)
    {
        Product = product;
    }
}
