/*
 * Navireo address kinds by numeric code; only the main address, value 1.
 */
using System.ComponentModel;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums;

public enum NavireoAddressType
{
    [Description("Adres główny")]
    Main = 1
}
