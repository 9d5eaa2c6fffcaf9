/*
 * Navireo product kinds by numeric code, with Polish display descriptions.
 */
using System.ComponentModel;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums;

public enum NavireoProductType
{
    [Description("Towar")]
    Product = 1,
    [Description("Usługa")]
    Bundle = 8
}
