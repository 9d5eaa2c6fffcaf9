/*
 * Lists product kinds by the integer type code each carries.
 */
namespace EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums
{
    public enum NavireoProductType
    {
        Product = 1,
        Bundle = 8,
    }
}
