/*
 * Result of confirming a product in a multi-pick sales control: success flag, sale, amount and
 * product name, plus a message that defaults to null. Not an MvxMessage, so the MvvmCross
 * messenger cannot carry it.
 */
using EasyStorage.Mobile.Core.Models.Sale;

namespace EasyStorage.Mobile.Core.Models.Messenger.Control;

public class MultiPickSalesControlProductConfirmed 
{
    public bool Success { get; }
    public SaleInControlMultiPickModel Sale { get; }
    public string Message { get; }
    public int Amount { get; }
    public string ProductDisplayName { get; }

    public MultiPickSalesControlProductConfirmed(bool success,SaleInControlMultiPickModel sale, int amount, string productDisplayName, string message = null)
    {
        Success = success;
        Sale = sale;
        Message = message;
        Amount = amount;
        ProductDisplayName = productDisplayName;
    }
}
