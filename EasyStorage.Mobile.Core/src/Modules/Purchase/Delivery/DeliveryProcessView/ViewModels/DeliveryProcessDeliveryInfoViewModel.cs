/*
 * Shows the purchases of the parent view model's delivery as one text block, and rebuilds that
 * text whenever the parent raises a change for DeliveryProcessModel. Nothing is fetched here, so
 * the text depends only on the parent's current model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryListView.Models;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.Models;
using System.Linq;
using EasyStorage.Common.Infrastructure.Display;
using EasyStorage.Common.Infrastructure.Extensions;
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.ViewModels
{
    public class DeliveryProcessDeliveryInfoViewModel : ChildBaseViewModel<DeliveryProcessViewModel>
    {
        #region Properties


        private string? _deliveryPurchases;
        public string? DeliveryPurchases
        {
            get { return _deliveryPurchases; }
            set => SetProperty(ref _deliveryPurchases, value);
        }

        #endregion

        public DeliveryProcessDeliveryInfoViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
        {
        }

        public override Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
        {
            WatchDelivery();
            return Task.CompletedTask;
        }

        private void WatchDelivery()
        {
            WatchProperty(ParentViewModel, nameof(ParentViewModel.DeliveryProcessModel), () =>
            {
                // Each purchase gives the OptionalDisplay text of its number and reference number,
                // with the supplier name on the next line. Purchases are separated by a blank
                // line, and a null anywhere in the chain sets the text to null.
                DeliveryPurchases = ParentViewModel
                    ?.DeliveryProcessModel
                    ?.Delivery
                    ?.DeliveryPurchases
                    ?.Select(p => new List<string>() { new OptionalDisplay(p.PurchaseNumber, p.PurchaseReferenceNumber).Text, p.SupplierName }.JoinByIfNotNull(Environment.NewLine))
                    .JoinByIfNotNull(Environment.NewLine + Environment.NewLine);
            });
        }
    }
}
