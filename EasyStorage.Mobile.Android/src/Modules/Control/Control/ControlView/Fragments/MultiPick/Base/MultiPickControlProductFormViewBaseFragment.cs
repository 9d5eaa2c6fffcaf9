/*
 * Product-entry form shared by the phone tab and the tablet full-view variants of the multi-pick
 * control screen. It finds the product autocomplete control, passes it the view model's OwnerId
 * and gives it focus. It focuses that control again whenever a RequestFocusOnProductControlMessage
 * arrives. In InitializeView it hands the view model two factory delegates, so view-model code can
 * ask for Android header controls (sale details alone, or details stacked over location) without
 * touching Android types.
 */
using Android.Runtime;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.TabsView;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Controls.CurrentControlledSaleLocationControlView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System;
using System.Threading.Tasks;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using Android.Views;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Android.Modules.Stock.Product.ProductAutocompleteControlView;
using System.Collections.Generic;
using System.Linq;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Controls.CurrentControlledSaleDetailsControlView;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Controls.CurrentControlledSaleLocationControlView;
using EasyStorage.Mobile.Android.Modules.Shared.Controls;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick.Base
{
    public class MultiPickControlProductFormViewBaseFragment<T> : FragmentBase<T> where T : ControlMultiPickProductFormViewModel
    {
		/// <summary>
		/// This is set only when the fragment's view exists. The focus-message handler reads it.
		/// </summary>
		ProductAutocompleteControl _productCodeEdit;
		/// <summary>
		/// MvvmCross messenger subscriptions are held weakly by default, so the token is kept here
		/// to keep the handler alive until DisposeSubscriptions releases it.
		/// </summary>
		private MvxSubscriptionToken? _requestFocusOnProductControlSubscription;

		protected override View InflateAndSetTitle()
		{
            var view = this.BindingInflate(Resource.Layout.fragment_control_multipick_productform_base, null);

            return view;
		}

		protected override void FindAndConfigureControls()
		{
			// The lookup and initial focus are skipped when no view was created.
			if (this.View is not null)
			{
				_productCodeEdit = this.View.FindViewById<ProductAutocompleteControl>(Resource.Id.productCodeEdit);
				_productCodeEdit.OwnerId = ViewModel.OwnerId;
				_productCodeEdit.RequestFocus();
			}
		}

        protected override void ConfigureSubscriptions()
        {
			// The messenger delivers on the publisher's thread by default. So focusing is
			// marshalled to the UI thread and deferred by 100 ms before it is applied.
			_requestFocusOnProductControlSubscription = ServiceLocator.Messenger.Subscribe<RequestFocusOnProductControlMessage>((m) =>
			{
				ServiceLocator.MainThreadSafeDispatcher.RunOnUIThread(async () =>
				{
					await Task.Delay(100);
					_productCodeEdit.RequestFocus();
				});

			});
		}
		
		protected override Task InitializeView()
		{
			// This must be assigned before the header factory below runs, because that factory
			// reads this delegate from the view model each time it is invoked.
			ViewModel.CreateCurrentControlledSaleDetailsControl = () => CreateCurrentControlledSaleDetailsControl();
			ViewModel.CreateCurrentControlledSaleFinishControlHeaderControl = () => {
                var delegateFunctions = new List<Func<object>> {
                    ViewModel.CreateCurrentControlledSaleDetailsControl,
                    CreateCurrentControlledSaleLocationControl
                };

                // The Cast widens the Func list to List<object> to match CreateHeaderControl. The
                // order here is the stacking order: details first, then location.
                return CreateHeaderControl(delegateFunctions.Cast<object>().ToList());  
            };
			
			return Task.CompletedTask;
		}

		protected override void DisposeSubscriptions()
		{
			_requestFocusOnProductControlSubscription.DisposeIfNotNull();
		}

		public object CreateCurrentControlledSaleDetailsControl()
		{
			return new CurrentControlledSaleDetailsControl(Context, null)
			{
				HeaderModel = ViewModel.ParentViewModel.CurrentControlledSaleDetailsControlHeaderModel
			};
		}

		/// <summary>
		/// The barcode is set on the control. When the control's data context is a
		/// CurrentControlledSaleLocationControlViewModel, it is also set on that view model,
		/// together with the quantity controlled for the current sale. With any other data context,
		/// only the control gets the barcode.
		/// </summary>
		public object CreateCurrentControlledSaleLocationControl()
		{
			var control = new CurrentControlledSaleLocationControl(Context, null);
			control.ControlLocationBarcode = ViewModel.ParentViewModel.CurrentControlledSaleDetailsControlHeaderModel.LocationBarcode;

			if (control.BindingContext.DataContext is CurrentControlledSaleLocationControlViewModel vm)
			{
				vm.ControlLocationBarcode = ViewModel.ParentViewModel.CurrentControlledSaleDetailsControlHeaderModel.LocationBarcode;
				// This sums QuantityControlled over the stats rows whose SaleId matches the header
				// model's Id. Example: two rows for that sale with 2 and 3, plus one row for
				// another sale with 4, give 5. No matching rows give 0.
				vm.QuantityControlled = ViewModel
					.ParentViewModel
					.DataModel
					.SaleProductsStatsFilteredBySelectedSale
					.Where(a => a.SaleId == ViewModel.ParentViewModel.CurrentControlledSaleDetailsControlHeaderModel.Id)
					.Sum(a => a.QuantityControlled);
			}
			
			return control;
		}

		/// <summary>
		/// Keeps only the entries that are Func&lt;object&gt; and invokes each one. Results that
		/// are not Views are dropped, and each remaining view is rewrapped in a delegate that
		/// returns that same instance. For [details factory, location factory] this yields a
		/// container with two views in that order. An empty list yields an empty container. Every
		/// call builds fresh controls.
		/// </summary>
		public object CreateHeaderControl(List<object> controls)
		{
			List<View> views = new (controls.OfType<Func<object>>()
				.Select(f => f.Invoke())
				.OfType<View>());

			var toReturn = new StackedViewContainerControl(
				context: Context,
				controls: views.Select(v => (Func<object>)(() => v)).ToList());

            return toReturn;
        }
    }
}
