/*
 * Plain data holder with settable members, pairing a product code and barcode with an integer
 * amount.
 */
namespace EasyStorage.Mobile.Core.Models.Notifications.Control;

public class NotMatchedProductNotificationModel
{
    public string ProductCode { get; set; }
    public string ProductBarcode { get; set; }
    public int Amount { get; set; }
}
