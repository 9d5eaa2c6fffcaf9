/*
 * Shows the Android-side notifications for single-sale control: a custom toast when a product from
 * a cancelled sale is scanned, and a summary dialog when a sale's control is finished. Both
 * resolve the current top activity at call time, inflate a layout, fill it from the given data,
 * and show it on the UI thread. The dialog, toast, dispatcher, HTTP client factory, popup duration
 * and image loading all come from the base control notification service that the constructor
 * feeds. When the finished dialog is confirmed, its comment field is sent to the server.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.Audio;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Dispatchers;
using EasyStorage.Mobile.Core.Infrastructure.Http;
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using EasyStorage.Mobile.Core.Infrastructure.Notification;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Infrastructure.Settings;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Services;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView;
using EasyStorage.Mobile.Android.Modules.Other.EasyStorageEditTextControlView;
using MvvmCross;
using MvvmCross.Platforms.Android;
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Services
{
    public class SingleSaleControlNotificationService : BaseControlNotificationService, ISingleSaleControlNotificationService
    {
        public SingleSaleControlNotificationService(
            IDialogService dialogService,
            HttpApiClientFactory httpApiClientFactory,
            ILoggerService<SingleSaleControlNotificationService> loggerService,
            IMainThreadSafeDispatcher mainThreadSafeDispatcher,
            ICustomToastService customToastService,
            IPersistentSettingsService persistentSettingsService,
            IAudioService audioService,
            IMvxMessenger messenger)
            : base(loggerService, dialogService, persistentSettingsService, customToastService, audioService, messenger, mainThreadSafeDispatcher, httpApiClientFactory)
        {
        }

        /// <summary>
        /// Does nothing when there is no current activity. Otherwise the toast shows only a title
        /// line, for example "3 x Blue mug" for amount 3.
        /// </summary>
        public void NotifyProductFromCancelledSaleScanned(ProductAutocompleteItemModel product, int amount)
        {
            var activity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

            View customView = null;

            if (activity != null)
            {
                // Inflated without a parent because the view is handed to the toast service rather
                // than placed into a layout.
                customView = activity.LayoutInflater.Inflate(Resource.Layout.toast_page_layout, null);

                if (customView != null)
                {
                    var titleToast = customView.FindViewById<TextView>(Resource.Id.titleToast);

                    if (titleToast != null)
                    {
                        titleToast.Text = $"{amount} x {product.DisplayName}";
                    }

                    var toastDescription = customView.FindViewById<TextView>(Resource.Id.description);

                    if (toastDescription != null)
                    {
                        // The layout's description line is hidden because this toast carries only
                        // the title.
                        toastDescription.Visibility = ViewStates.Gone;
                    }
                }

                // ControlPopupDuration counts seconds, and the toast service is given
                // milliseconds, so a duration of 4 becomes 4000.
                Task ShowToastCallback()
                {
                    CustomToastService.ShowCustomView(customView, ControlPopupDuration * 1000);
                    return Task.CompletedTask;
                }

                // Passed to the dispatcher so the toast is shown on the UI thread whichever thread
                // called this method.
                MainThreadSafeDispatcher.RunOnUIThread(ShowToastCallback);
            }
        }

        /// <summary>
        /// All work runs inside the UI-thread callback because it inflates views and shows a
        /// dialog. The returned task completes only after the dialog has finished, including any
        /// comment upload started by its OK callback.
        /// </summary>
        public async Task NotifyControlFinished(ISingleSaleControlNotificationService.NotifyFinishSaleModel model, object headerView)
        {
            await ServiceLocator.MainThreadSafeDispatcher.RunOnUIThreadAsync(ShowCallback);

            async Task ShowCallback()
            {
                var activity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

                var customView = activity?.LayoutInflater.Inflate(Resource.Layout.sale_control_finished_view, null);

                if (activity != null)
                {
                    // Counts controlled units across all sale products, treating a null model,
                    // list or item as zero; quantities 2 and 1 give 3.
                    var totalProductsNumber = model?.SaleProducts?.Sum(a => a?.QuantityControlled ?? 0) ?? 0;

                    // With more than one unit, the single-product container turns blue and both
                    // summary texts turn white to flag a multi-unit sale.
                    if (totalProductsNumber > 1)
                    {
                        var singleProductResultLayout = customView.FindViewById<LinearLayout>(Resource.Id.sale_products_single_container);

                        if (singleProductResultLayout != null)
                        {
                            singleProductResultLayout.SetBackgroundColor(Color.ParseColor("#1938ff"));
                        }

                        var quantityControlledSummaryValue = customView.FindViewById<TextView>(Resource.Id.sale_control_finished_quantity_number_summary);

                        var quantityControlledSummary = customView.FindViewById<TextView>(Resource.Id.sale_control_finished_quantity_number_summary_label);

                        var color = ContextCompat.GetColor(activity.ApplicationContext, Resource.Color.white);

                        quantityControlledSummaryValue.SetTextColor(new Color(color));
                        quantityControlledSummary.SetTextColor(new Color(color));

                    }

                    // Declared outside the view-filling block so the OK callback below can read
                    // the comment typed by the user.
                    EasyStorageEditText saleControlComment = null;

                    if (customView != null)
                    {
                        var quantityControlledSummary = customView.FindViewById<TextView>(Resource.Id.sale_control_finished_quantity_number_summary);

                        var saleNumber = customView.FindViewById<TextView>(Resource.Id.sale_control_finished_sale_id);

                        var saleReference = customView.FindViewById<TextView>(Resource.Id.sale_control_finished_sale_reference);

                        var invoiceCustomerName = customView.FindViewById<TextView>(Resource.Id.sale_control_finished_sale_invoice_customer_name);
                        var invoiceCustomerPhone = customView.FindViewById<TextView>(Resource.Id.sale_control_finished_sale_invoice_customer_phone);

                        var shippingCustomerName = customView.FindViewById<TextView>(Resource.Id.sale_control_finished_sale_shipping_customer_name);
                        var shippingCustomerPhone = customView.FindViewById<TextView>(Resource.Id.sale_control_finished_sale_shipping_customer_phone);

                        var productNames = customView.FindViewById<TextView>(Resource.Id.sale_control_finished_sale_products_grid_products_control);

                        var carrierServiceTypeName = customView.FindViewById<TextView>(Resource.Id.carrier_service_type_name);

                        saleControlComment = customView.FindViewById<EasyStorageEditText>(Resource.Id.sale_control_comment);

                        var carrierIcon = customView.FindViewById<ImageView>(Resource.Id.carrier_service_type_image);

                        // Sets the carrier image from the icon name held in the model, using the
                        // base service's image loading.
                        LoadImage(activity, carrierIcon, model.CarrierIconName);

                        if (quantityControlledSummary != null)
                        {
                            quantityControlledSummary.Text = $"{totalProductsNumber} {activity.GetString(Resource.String.control_utilities_units_word)}";
                        }

                        if (saleNumber != null)
                        {
                            saleNumber.Text = model.SaleNumber;
                        }

                        if (saleReference != null)
                        {
                            saleReference.Text = model.Reference;
                        }

                        if (invoiceCustomerName != null)
                        {
                            invoiceCustomerName.Text = model.InvoiceCustomerName;
                        }

                        if (invoiceCustomerPhone != null)
                        {
                            invoiceCustomerPhone.Text = model.InvoiceCustomerPhoneNumber;
                        }

                        if (shippingCustomerName != null)
                        {
                            shippingCustomerName.Text = model.ShippingCustomerName;
                        }

                        if (shippingCustomerPhone != null)
                        {
                            shippingCustomerPhone.Text = model.ShippingCustomerPhoneNumber;
                        }

                        if (carrierServiceTypeName != null)
                        {
                            carrierServiceTypeName.Text = model.CarrierServiceTypeName;
                            // Hides the carrier service name when it is blank, so no empty line
                            // takes up space.
                            carrierServiceTypeName.Visibility = (string.IsNullOrWhiteSpace(model.CarrierServiceTypeName))
                                ? ViewStates.Gone
                                : ViewStates.Visible;
                        }

                        // Checks only that at least one sale product exists before the list is
                        // joined.
                        var saleProductFirstColumn = model.SaleProducts.FirstOrDefault();

                        if (saleProductFirstColumn != null)
                        {
                            // Joins one "QTYx NAME" line per product with a "|" before each line
                            // break; products A with 2 and B with 1 give "2x A|" and "1x B" on
                            // separate lines.
                            productNames.Text = string.Join("|" + Environment.NewLine, model.SaleProducts.Select(p => $"{p.QuantityControlled}x {p.ProductDisplayName}"));
                        }

                    }

                    // Runs the OK callback when the dialog is confirmed; it uploads the comment
                    // for this sale only when the field holds non-blank text. The caller's header
                    // view is passed through the dialog options.
                    var createDialogTask = DialogService.CreateDialogWithCustomViewOk(
                        "NotifyControlScanDialog",
                        customView,
                        true,
                        async (dialogModel) =>
                        {
                            if (!string.IsNullOrWhiteSpace(saleControlComment?.Text))
                            {
                                var response = await HttpApiClientFactory
                                    .GetMobileApiAuthorizedClient()
                                    .Execute(new UpdateSaleControlCommentRequest(
                                        model.SaleId,
                                        saleControlComment.Text));
                            }
                        },
                        new DialogOptionsModel
                        {
                            HeaderView = headerView
                        });

                    // Disposes the dialog once the inner task from Show completes, which is when
                    // the dialog has finished.
                    using (var dialog = await createDialogTask)
                    {
                        await await dialog.Show();
                    }
                }
            }
        }
    }
}
