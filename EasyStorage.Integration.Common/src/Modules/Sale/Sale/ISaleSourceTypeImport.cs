/*
 * Requires only a read-only string Reference from each implementer.
 */
namespace EasyStorage.Integration.Common.Modules.Sale.Sale
{
    public interface ISaleSourceTypeImport
    {
        string Reference { get; }
    }
}
