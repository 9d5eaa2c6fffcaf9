/*
 * Negative integer codes for each document kind, separate from the SubiektDocumentType numbering.
 */
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Enums
{
    public enum SubiektOwnFiledObjectType
    {
        Pz = -3,
        Mm = -27,
        Wz = -4,
        Zk = -8,
        Pw = -5,
        Rw = -6,
        Zd = -7
    }
}
