/*
 * Document kinds with integer codes; Unknown uses int.MinValue, which keeps it apart from every
 * listed code.
 */
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Enums
{
    public enum SubiektDocumentType
    {
        Unknown = int.MinValue,

        Mm = 9,
        Pz = 10,
        Wz = 11,
        Pw = 12,
        Rw = 13,
        Zk = 16,
        Zd = 15
    }
}
