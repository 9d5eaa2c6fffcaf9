/*
 * Turns incoming scanner intents into BarcodeScannedMessage publications on the MvvmCross
 * messenger, choosing a reader by the intent's action. The reader list is fixed at construction
 * and holds only the Symbol reader.
 */
using EasyStorage.Mobile.Core.Infrastructure.Intents;
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Infrastructure.Scanner
{
    public class BarcodeScannerIntentService : IBarcodeScannerIntentService
    {
        private readonly IBarcodeScannerIntentReaderService[] _intentReaderServices;
        private readonly IMvxMessenger _messenger;

        public BarcodeScannerIntentService(IMvxMessenger messenger)
        {
            _messenger = messenger;

            _intentReaderServices = [
                new SymbolScannerIntentReaderService(),
            ];
        }

        /// <summary>
        /// Lists the action of every reader, so callers know which intents to route here.
        /// </summary>
        public List<string> GetSupportedIntentActions() => _intentReaderServices?.Select(i => i.Action).ToList();

        public bool HandleIntent(IIntentModel intentModel)
        {
            // Matches on exact, case-sensitive action strings; the first matching reader wins.
            var barcodeScannerIntentReaderService = _intentReaderServices?.FirstOrDefault(i => i.Action == intentModel.Action);
            if (barcodeScannerIntentReaderService != null)
            {
                var barcode = barcodeScannerIntentReaderService.ReadBarcode(intentModel);
                // A blank or missing barcode publishes nothing, and the intent is reported as
                // unhandled.
                if (!string.IsNullOrWhiteSpace(barcode))
                {
                    _messenger.Publish(new BarcodeScannedMessage(this, barcode));
                    return true;
                }
            }

            return false;
        }
    }
}
