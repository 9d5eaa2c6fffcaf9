using System;

namespace EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;

/// <summary>
/// To be used with <see cref="XLNowyDokument"/>
/// </summary>
public enum DocumentCreationTypeEnum
{
    /// <summary>
    /// Values are passed to the API as numbers; keep them unchanged.
    /// </summary>
    Interactive = 1,
    Silent = 2,
    Default = 3,
}
