/*
 * Address kinds as integer codes; Main is stored as 1.
 */
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Enums
{
    public enum SubiektAddressType
    {
        Main = 1
    }
}
