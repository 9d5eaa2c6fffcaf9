using EasyStorage.Mobile.Core.Infrastructure.Intents;
using System.Collections.Generic;

namespace EasyStorage.Mobile.Core.Infrastructure.Scanner;

/// <summary>
/// Service that is responsible for handling Intent commands directed to handle getting a barcode scanner in EasyStorage
/// </summary>
public interface IBarcodeScannerIntentService
{
    /// <summary>
    /// Known intent actions to listen for barcode scanner usage
    /// </summary>
    List<string> GetSupportedIntentActions();
    bool HandleIntent(IIntentModel intentModel);
}
