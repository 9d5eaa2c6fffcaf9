/*
 * Reader that accepts intents with one fixed action and takes the barcode from a fixed string
 * extra.
 */
using EasyStorage.Mobile.Core.Infrastructure.Intents;

namespace EasyStorage.Mobile.Core.Infrastructure.Scanner
{
    public class SymbolScannerIntentReaderService : IBarcodeScannerIntentReaderService
    {
        public string Action => "easystorage.symbol.barcode.scan";

        public string ReadBarcode(IIntentModel intentModel) => intentModel.GetExtraString("com.symbol.datawedge.data_string");
    }
}
