/*
 * Shows pop-ups on Android for the end of a sale control and for three product-scan outcomes:
 * scanned to a location, from a cancelled sale, or from a sale that isn't fully picked. Each
 * public method resolves the current top activity, inflates a layout and fills its text views from
 * the model or arguments, skipping any view the layout doesn't contain. The two finish methods
 * then show a modal OK dialog; on OK they publish ControlFinishedNotification and send any typed
 * comment to the server. The three product methods show a timed custom toast and publish their own
 * message straight after it is requested. None of the methods return a task, so callers can't wait
 * for the pop-up.
 */
using System;
using Android.App;
using Android.Views;
using Android.Widget;
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Mobile.Android.Modules.Other.EasyStorageEditTextControlView;
using EasyStorage.Mobile.Core.Infrastructure.Audio;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Dispatchers;
using EasyStorage.Mobile.Core.Infrastructure.Http;
using EasyStorage.Mobile.Core.Infrastructure.Notification;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Infrastructure.Settings;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Services;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView;
using MvvmCross;
using MvvmCross.Platforms.Android;
using MvvmCross.Plugin.Messenger;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Services
{
    /// <summary>
    /// Holds no state of its own. DialogService, Messenger, HttpApiClientFactory,
    /// CustomToastService, LoggerService, MainThreadSafeDispatcher, ControlPopupDuration and
    /// LoadImage are used here without being declared, so they come from the base class chain.
    /// </summary>
    public class MultiPickControlNotificationService : BaseControlNotificationService, IMultiPickControlNotificationService
    {
        /// <summary>
        /// Every dependency is handed unchanged to the base constructor.
        /// </summary>
        public MultiPickControlNotificationService(ILoggerService<MultiPickControlNotificationService> loggerService,
            IDialogService dialogService, IPersistentSettingsService persistentSettingsService,
            ICustomToastService customToastService, IAudioService audioService, IMvxMessenger messenger,
            IMainThreadSafeDispatcher mainThreadSafeDispatcher, HttpApiClientFactory httpApiClientFactory) : base(
            loggerService, dialogService, persistentSettingsService, customToastService, audioService, messenger,
            mainThreadSafeDispatcher, httpApiClientFactory)
        {
        }

        /// <summary>
        /// Returns as soon as the work is queued on the UI dispatcher, before the dialog appears.
        /// saleDetailsViewControl is not read here; it becomes the dialog's header view.
        /// </summary>
        public void NotifyControlWithSingleScanFinished(FinishSaleControlWithSettingPackageModel model,
            object saleDetailsViewControl)
        {
            ServiceLocator.MainThreadSafeDispatcher.RunOnUIThread(async () =>
            {
                // With no activity on top, nothing happens: no dialog is shown and no
                // ControlFinishedNotification is published.
                var currentActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
                if (currentActivity != null)
                {
                    // Inflating with a null root means the layout's root layout parameters are not
                    // applied until the dialog attaches the view.
                    var customView = currentActivity.LayoutInflater.Inflate(Resource.Layout.vDialog_ConfirmPickingSaleWithDoubleCheckCarrier, null);

                    // Declared outside the null check so the OK callback can reach it. If
                    // inflation yields no view it stays null, and the callback then sends no
                    // comment.
                    EasyStorageEditText saleControlComment = null;

                    if (customView != null)
                    {
                        var saleNumberTextView = customView.FindViewById<TextView>(Resource.Id.tv_v_do_Picking_single_scan_sales_number_value);
                        var saleReferenceNumberTextView = customView.FindViewById<TextView>(Resource.Id.tv_v_do_Picking_single_scan_sales_reference_value);
                        var invoiceCustomerNameTextView = customView.FindViewById<TextView>(Resource.Id.tv_v_do_Picking_single_scan_invoice_customer_name);
                        var invoiceCustomerPhoneTextView = customView.FindViewById<TextView>(Resource.Id.tv_v_do_Picking_single_scan_invoice_customer_phone);
                        var shippingCustomerNameTextView = customView.FindViewById<TextView>(Resource.Id.tv_v_do_Picking_single_scan_shipping_customer_name);
                        var shippingCustomerPhoneTextView = customView.FindViewById<TextView>(Resource.Id.tv_v_do_Picking_single_scan_shipping_customer_phone);
                        var productNameTextView = customView.FindViewById<TextView>(Resource.Id.tv_v_do_Picking_single_scan_sales_detail);
                        var carrierServiceTypeTextView = customView.FindViewById<TextView>(Resource.Id.tv_v_do_Picking_single_scan_carrier_service_type);
                        var packageNameTextView = customView.FindViewById<TextView>(Resource.Id.tv_v_do_Picking_single_scan_sales_detail_package);
                        saleControlComment = customView.FindViewById<EasyStorageEditText>(Resource.Id.et_v_do_Picking_single_scan_control_comment);
                        var carrierIcon = customView.FindViewById<ImageView>(Resource.Id.iv_v_do_Picking_single_scan_carrier);
                        var amount = customView.FindViewById<TextView>(Resource.Id.tv_do_Picking_single_scan_sales_amount);

                        // Sets the carrier icon from the model's icon name before the text fields
                        // are filled.
                        LoadImage(currentActivity, carrierIcon, model.CarrierIconName);

                        if (saleNumberTextView != null)
                        {
                            saleNumberTextView.Text = model.SaleNumber;
                        }

                        if (saleReferenceNumberTextView != null)
                        {
                            saleReferenceNumberTextView.Text = model.ReferenceNumber;
                        }

                        if (invoiceCustomerNameTextView != null)
                        {
                            invoiceCustomerNameTextView.Text = model.InvoiceCustomerName;
                        }

                        if (invoiceCustomerPhoneTextView != null)
                        {
                            invoiceCustomerPhoneTextView.Text = model.InvoiceCustomerPhoneNumber;
                        }

                        if (shippingCustomerNameTextView != null)
                        {
                            shippingCustomerNameTextView.Text = model.ShippingCustomerName;
                        }

                        if (shippingCustomerPhoneTextView != null)
                        {
                            shippingCustomerPhoneTextView.Text = model.ShippingCustomerPhoneNumber;
                        }

                        if (amount != null)
                        {
                            // Sums QuantityControlled over every product and adds the localized
                            // pieces word, so quantities 2 and 3 give "5 " followed by that word.
                            // An empty list gives 0. ProductsStats must not be null, because Sum
                            // throws on a null source.
                            amount.Text = $"{model.ProductsStats.Sum(c => c.QuantityControlled)} {currentActivity.GetString(Resource.String.Pieces)}";
                        }

                        if (carrierServiceTypeTextView != null)
                        {
                            carrierServiceTypeTextView.Text = model.CarrierServiceTypeName;
                            // A blank service type collapses the view, so no empty row takes up
                            // space.
                            carrierServiceTypeTextView.Visibility = !(string.IsNullOrWhiteSpace(model.CarrierServiceTypeName))
                                ? ViewStates.Visible
                                : ViewStates.Gone;

                        }

                        // Only the first product is named, and its count comes from
                        // ConfirmedAmount rather than QuantityControlled. For example,
                        // ConfirmedAmount 3 and a product named Mug give "3 x Mug".
                        var firstProduct = model.ProductsStats.FirstOrDefault();
                        if (firstProduct != null)
                        {
                            if (productNameTextView != null)
                            {
                                productNameTextView.Text = $"{model.ConfirmedAmount} x {firstProduct.ProductDisplayName}";
                            }

                            // The package row is made visible only when a package name is present;
                            // otherwise it keeps whatever visibility the layout gives it.
                            if (!string.IsNullOrWhiteSpace(firstProduct.DefaultConsumablePackageName) && packageNameTextView != null)
                            {
                                packageNameTextView.Visibility = ViewStates.Visible;
                                packageNameTextView.Text = firstProduct.DefaultConsumablePackageName;
                            }
                        }
                        else
                        {
                            if (productNameTextView != null)
                            {
                                // With no products, only the bare ConfirmedAmount is shown, such
                                // as "3".
                                productNameTextView.Text = $"{model.ConfirmedAmount}";
                            }
                        }
                    }

                    using IDialogModel dialog = await DialogService.CreateDialogWithCustomViewOk("NotifyControlWithSingleScanDialog", customView, true,
                            async (dialogModel) =>
                            {
                                // Published before the comment request, so listeners learn the
                                // control finished even if the request is slow or fails.
                                Messenger.Publish(new ControlFinishedNotification(this));

                                // The comment is read when OK is pressed, not when the dialog is
                                // built. A missing edit view or blank text sends nothing.
                                // Otherwise the text goes to the server exactly as typed, without
                                // trimming.
                                if (!string.IsNullOrWhiteSpace(saleControlComment?.Text))
                                {
                                    await HttpApiClientFactory
                                        .GetMobileApiAuthorizedClient()
                                        .Execute(new UpdateSaleControlCommentRequest(model.SaleId, saleControlComment.Text));
                                }
                            }, new DialogOptionsModel()
                            {
                                HeaderView = saleDetailsViewControl
                            });

                    // Show yields a task whose result is another task. Awaiting both keeps the
                    // using scope open until the inner task completes, and only then is the dialog
                    // model disposed.
                    await await dialog.Show();
                }
            });
        }

        /// <summary>
        /// Unlike the single-scan case, this shows the control location barcode and puts each
        /// customer's name and phone on one line. It lists every product with its own controlled
        /// quantity instead of naming only the first one.
        /// </summary>
        public void NotifyControlWithMultiScanFinished(FinishSaleControlWithSettingPackageModel model,
            object saleDetailsViewControl)
        {
            ServiceLocator.MainThreadSafeDispatcher.RunOnUIThread(async () =>
            {
                var currentActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
                if (currentActivity != null)
                {
                    // Uses a different layout, although several of its view IDs are the same as
                    // those read in the single-scan method.
                    var customView = currentActivity.LayoutInflater.Inflate(Resource.Layout.vDialog_ConfirmPickingSaleWithDoubleCheckCarrier_Copy, null);

                    EasyStorageEditText saleControlComment = null;

                    if (customView != null)
                    {
                        var controlLocationBarcodeTextView = customView.FindViewById<TextView>(Resource.Id.tv_v_do_Picking_multi_scan_control_location_barcode_value);
                        var saleNumberTextView = customView.FindViewById<TextView>(Resource.Id.tv_v_do_Picking_single_scan_sales_number_value);
                        var saleReferenceNumberTextView = customView.FindViewById<TextView>(Resource.Id.tv_v_do_Picking_single_scan_sales_reference_value);
                        var customerNameTextView = customView.FindViewById<TextView>(Resource.Id.tv_v_do_Picking_multi_scan_sales_customer);
                        var shippingCustomerNameTextView = customView.FindViewById<TextView>(Resource.Id.tv_v_do_Picking_multi_scan_shipping_customer_name);
                        var amountOfProductsTextView = customView.FindViewById<TextView>(Resource.Id.tv_v_do_Picking_multi_scan_sales_amount);
                        var carrierServiceTypeTextView = customView.FindViewById<TextView>(Resource.Id.tv_v_do_Picking_single_scan_carrier_service_type);
                        saleControlComment = customView.FindViewById<EasyStorageEditText>(Resource.Id.et_v_do_Picking_multi_scan_control_comment);

                        // Everything after this point, including the dialog, sits inside this
                        // check. If the layout has no control-location barcode view, no field is
                        // filled, no dialog appears and ControlFinishedNotification is never
                        // published.
                        if (controlLocationBarcodeTextView != null)
                        {
                            controlLocationBarcodeTextView.Text = model.ControlLocationBarcode;

                            if (saleNumberTextView != null)
                            {
                                saleNumberTextView.Text = model.SaleNumber;
                            }

                            if (saleReferenceNumberTextView != null)
                            {
                                saleReferenceNumberTextView.Text = model.ReferenceNumber;
                            }

                            if (customerNameTextView != null)
                            {
                                // Null parts become empty strings in the interpolation, so a
                                // missing phone gives "Name / " with the separator kept.
                                customerNameTextView.Text = $"{model.InvoiceCustomerName} / {model.InvoiceCustomerPhoneNumber}";
                            }

                            if (shippingCustomerNameTextView != null)
                            {
                                shippingCustomerNameTextView.Text = $"{model.ShippingCustomerName} / {model.ShippingCustomerPhoneNumber}";
                            }

                            if (amountOfProductsTextView != null)
                            {
                                // Same total as in the single-scan dialog: quantities 1 and 4 show
                                // "5" followed by the pieces word.
                                amountOfProductsTextView.Text = $"{model.ProductsStats.Sum(c => c.QuantityControlled)} {currentActivity.GetString(Resource.String.Pieces)}";
                            }

                            if (carrierServiceTypeTextView != null)
                            {
                                carrierServiceTypeTextView.Text = model.CarrierServiceTypeName;
                                carrierServiceTypeTextView.Visibility = !(string.IsNullOrWhiteSpace(model.CarrierServiceTypeName))
                                    ? ViewStates.Visible
                                    : ViewStates.Gone;
                            }

                            var carrierIcon = customView.FindViewById<ImageView>(Resource.Id.iv_v_do_Picking_single_scan_carrier);
                            LoadImage(currentActivity, carrierIcon, model.CarrierIconName);

                            StringBuilder productsStringBuilder = new();
                            // Writes one line per product, each ending in a newline. Products A
                            // with 2 and B with 1 produce "2 x A", then "1 x B", and then a
                            // trailing line break. An empty list leaves the text empty.
                            foreach (var product in model.ProductsStats)
                            {
                                productsStringBuilder.AppendLine(
                                    $"{product.QuantityControlled} x {product.ProductDisplayName}");
                            }

                            var productsMultiTextView = customView.FindViewById<TextView>(Resource.Id.tv_v_do_Picking_single_scan_sales_detail);
                            if (productsMultiTextView != null)
                            {
                                productsMultiTextView.Text = productsStringBuilder.ToString();
                            }

                            using IDialogModel dialog = await DialogService.CreateDialogWithCustomViewOk("NotifyControlWithMultiScanDialog", customView, true,
                                async (dialogModel) =>
                                {
                                    // As in the single-scan dialog, the notification is published
                                    // before any comment is sent.
                                    Messenger.Publish(new ControlFinishedNotification(this));

                                    // Blank or missing comment text skips the request. The text is
                                    // read only at the moment OK is pressed.
                                    if (!string.IsNullOrWhiteSpace(saleControlComment?.Text))
                                    {
                                        await HttpApiClientFactory
                                            .GetMobileApiAuthorizedClient()
                                            .Execute(new UpdateSaleControlCommentRequest(model.SaleId, saleControlComment.Text));
                                    }
                                }, new DialogOptionsModel()
                                {
                                    HeaderView = saleDetailsViewControl
                                });

                            // Awaits both task layers so the dialog model is disposed only after
                            // the inner task finishes.
                            await await dialog.Show();
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Queues the work on the UI dispatcher and returns at once. The amount shown comes from
        /// the argument, not from the product's own stats.
        /// </summary>
        public void NotifyProductScannedToLocation(SaleProductStatViewModel product, int amount,
            string locationBarcode)
        {
            // The lambda isn't async, so it returns a completed task to fit the dispatcher's
            // task-returning delegate.
            ServiceLocator.MainThreadSafeDispatcher.RunOnUIThread(() =>
            {
                var currentActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
                if (currentActivity != null)
                {
                    // Covers inflating and filling the view. Any failure is logged with the sale
                    // and product IDs, then rethrown.
                    try
                    {
                        var customView = currentActivity.LayoutInflater.Inflate(Resource.Layout.vDialog_PickingNextProductRemoved, null);

                        if (customView != null)
                        {
                            var productNameTextView = customView.FindViewById<TextView>(Resource.Id.tv_vdo_picking_next_product_removed_location);
                            var locationNameTextView = customView.FindViewById<TextView>(Resource.Id.tv_vdo_picking_next_product_removed_product);

                            if (productNameTextView != null)
                            {
                                // The amount passed in is shown, so 4 gives "4 x " followed by the
                                // product's display name.
                                productNameTextView.Text = $"{amount} x {product.ProductDisplayName}";
                            }

                            if (locationNameTextView != null)
                            {
                                locationNameTextView.Text = locationBarcode;
                            }
                        }

                        // The toast is queued through a second dispatcher call. The message is
                        // published right after the toast is requested, not when the toast closes.
                        MainThreadSafeDispatcher.RunOnUIThread(() =>
                        {
                            // ControlPopupDuration is multiplied by 1000 before it is passed, so 3
                            // becomes 3000.
                            CustomToastService.ShowCustomView(customView, (ControlPopupDuration * 1000));

                            Messenger.Publish(new ProductToLocationScannedMessage(this));

                            return Task.CompletedTask;
                        });
                    }
                    catch (Exception e)
                    {
                        LoggerService
                            .CreateEvent($"Error while displaying control notifications - scanned to location. SaleId = {product.SaleId}, ProductsId = {product.ProductId}")
                            .AddException(e)
                            .LogError();
                        // A bare throw keeps the original stack trace and passes the error on to
                        // the dispatcher that ran this lambda.
                        throw;
                    }
                }

                return Task.CompletedTask;
            });
        }

        /// <summary>
        /// Unlike the location case, this method resolves the activity and inflates the view on the
        /// calling thread. Only showing the toast and publishing the message go through the
        /// dispatcher.
        /// </summary>
        public void NotifyProductFromCancelledSaleScanned(SaleProductStatViewModel product, int amount,
            string locationBarcode)
        {
            var currentActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
            if (currentActivity != null)
            {
                var customView = currentActivity.LayoutInflater.Inflate(Resource.Layout.vdo_picking_invalid_product, null);

                if (customView != null)
                {
                    // Find your TextView within the custom layout
                    var productNameTextView = customView.FindViewById<TextView>(Resource.Id.tv_vdo_picking_next_product_removed_location);
                    if (productNameTextView != null)
                    {
                        productNameTextView.Text = $"{amount} x {product.ProductDisplayName}";
                    }

                    var productLocationTextView = customView.FindViewById<TextView>(Resource.Id.tv_vdo_picking_next_product_removed_product);
                    if (productLocationTextView != null)
                    {
                        // A blank barcode hides the location row instead of leaving it empty, so
                        // the toast can show only the product line.
                        if (!string.IsNullOrWhiteSpace(locationBarcode))
                        {
                            productLocationTextView.Text = locationBarcode;
                        }
                        else
                        {
                            productLocationTextView.Visibility = ViewStates.Gone;
                        }
                    }
                }

                // Shows the toast for ControlPopupDuration times 1000 and then publishes
                // ProductFromCancelledSaleScannedMessage. If inflation returned null, the null
                // view is still passed on.
                MainThreadSafeDispatcher.RunOnUIThread(() =>
                {
                    CustomToastService.ShowCustomView(customView, (ControlPopupDuration * 1000));

                    Messenger.Publish(new ProductFromCancelledSaleScannedMessage(this));

                    return Task.CompletedTask;
                });
            }
        }

        /// <summary>
        /// Works like the cancelled-sale case, but shows only the product line and no location. It
        /// too inflates on the calling thread.
        /// </summary>
        public void NotifyProductFromNotFullyPickedSaleScanned(SaleProductStatViewModel product, int amount)
        {
            var currentActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
            if (currentActivity != null)
            {
                var customView = currentActivity.LayoutInflater.Inflate(Resource.Layout.vdo_picking_invalid_product_not_full_picked, null);

                if (customView != null)
                {
                    // Find your TextView within the custom layout
                    var productNameTextView = customView.FindViewById<TextView>(Resource.Id.tv_vdo_picking_next_product_removed_location);
                    if (productNameTextView != null)
                    {
                        // For example, amount 2 gives "2 x " followed by the product's display
                        // name.
                        productNameTextView.Text = $"{amount} x {product.ProductDisplayName}";
                    }
                }

                // Only showing the toast and publishing
                // ProductFromNotFullyPickedSaleScannedMessage go through the dispatcher; the
                // message follows the toast request straight away.
                MainThreadSafeDispatcher.RunOnUIThread(() =>
                {
                    CustomToastService.ShowCustomView(customView, (ControlPopupDuration * 1000));

                    Messenger.Publish(new ProductFromNotFullyPickedSaleScannedMessage(this));

                    return Task.CompletedTask;
                });
            }
        }
    }
}
