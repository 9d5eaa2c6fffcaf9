using System.Collections.Generic;

namespace EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.XL;

/// <summary>
/// Defines id constants for functions.
/// </summary>
public class XLApplicationFunctions
{
    public XLApplicationFunctions()
    {
    }

    /// <summary>
    /// All functions names collection. Can be used to set maximum timeout on database actions for all actions.
    /// </summary>
    public static readonly Dictionary<string, int> FunctionsIdsDict = new()
    {
        { "XLNowyDokument", 1 },
        { "XLDodajPozycje", 2 },
        { "XLZamknijDokument", 7 },
        { "XLOtworzDokument", 37 },
        { "XLOtworzDokumentMag", 38 },
    };
}
