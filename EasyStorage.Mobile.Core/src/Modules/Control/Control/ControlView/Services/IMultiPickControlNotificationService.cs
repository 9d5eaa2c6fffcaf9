/*
 * Declares the notifications raised during multi-pick control: an unmatched product, control
 * finished after a single or a multi scan, a product scanned to a location, and products from
 * cancelled or not fully picked sales. Finish notifications take a platform view as a plain
 * object. Scan notifications carry the product and the amount, and all but the not fully picked
 * case also carry the location barcode.
 */
using EasyStorage.Mobile.Core.Models.Notifications.Control;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Services;

public interface IMultiPickControlNotificationService
{
    void NotifyNotMatchedProduct(NotMatchedProductNotificationModel model);
    void NotifyControlWithSingleScanFinished(Models.FinishSaleControlWithSettingPackageModel model, object saleDetailsViewControl);
    void NotifyControlWithMultiScanFinished(Models.FinishSaleControlWithSettingPackageModel model, object saleDetailsViewControl);
    void NotifyProductScannedToLocation(Models.SaleProductStatViewModel product, int amount, string locationBarcode);
    void NotifyProductFromCancelledSaleScanned(Models.SaleProductStatViewModel product, int amount, string locationBarcode);
    void NotifyProductFromNotFullyPickedSaleScanned(Models.SaleProductStatViewModel product, int amount);
}
