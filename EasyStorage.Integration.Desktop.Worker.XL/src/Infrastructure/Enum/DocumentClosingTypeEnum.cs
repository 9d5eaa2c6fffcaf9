using System;

namespace EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;

/// <summary>
/// To be used with <see cref="XLZamknijDokument"/>
/// </summary>
public enum DocumentClosingTypeEnum
{
    /// <summary>
    /// Numeric values are passed directly to the API, so they must not be renumbered.
    /// </summary>
    Delete = -1,
    Confirm = 0,
    KeepInBuffer = 1
}
