/*
 * Lists address types by the integer code each carries.
 */
namespace EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums
{
    public enum NavireoAddressType
    {
        Main = 1,
    }
}
