/*
 * Derives from IDocumentImportStockItem and adds no members of its own.
 */
namespace EasyStorage.Integration.Common.Modules.Document.Import
{
    public interface IDocumentImportProductSet : IDocumentImportStockItem
    {
    }
}
