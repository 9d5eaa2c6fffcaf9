/*
 * Maps document kinds to integer type codes. Unknown uses int.MinValue, so it stays apart from
 * every listed code.
 */
namespace EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums
{
    public enum NavireoDocumentType
    {
        Unknown = int.MinValue,
        // For MM document
        MM = 9,
        // For PZ document
        PZ = 10,
        // For WZ document
        WZ = 11,
        // For PW document
        PW = 12,
        // For RW document
        RW = 13,
        ZK = 16,
        ZD = 15,
    }
}
