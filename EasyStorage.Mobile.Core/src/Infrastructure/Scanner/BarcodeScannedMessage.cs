/*
 * Messenger message that carries a scanned barcode string together with the sender that published
 * it.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Infrastructure.Scanner
{
    public class BarcodeScannedMessage : MvxMessage
    {
        public string Barcode { get; }

        public BarcodeScannedMessage(object sender, string barcode) : base(sender)
        {
            Barcode = barcode;
        }
    }
}
