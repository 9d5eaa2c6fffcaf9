/*
 * Generic contract for any import entity carrying a read-only Reference of TReferenceType.
 */
namespace EasyStorage.Integration.Common.Shared.ImportEntity
{
    public interface IImportEntity<TReferenceType>
    {
        TReferenceType Reference { get; }
    }
}
