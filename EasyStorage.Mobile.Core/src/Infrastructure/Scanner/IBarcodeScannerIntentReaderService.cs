using EasyStorage.Mobile.Core.Infrastructure.Intents;

namespace EasyStorage.Mobile.Core.Infrastructure.Scanner;
/// <summary>
/// The service is responsible for reading of one specific Intent Action and getting barcode from it
/// </summary>
public interface IBarcodeScannerIntentReaderService
{
    string Action { get; }
    string ReadBarcode(IIntentModel intentModel);
}
