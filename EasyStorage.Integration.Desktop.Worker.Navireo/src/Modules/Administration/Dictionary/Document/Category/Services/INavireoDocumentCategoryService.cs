/*
 * Gets a document category by name. The implementation shown creates the category when it is
 * missing and then returns it.
 */
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.Document.Category.Models;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.Document.Category.Services
{
    public interface INavireoDocumentCategoryService
    {
        NavireoDocumentCategoryModel GetNavireoDocumentCategory(string connectionString, string categoryName);
    }
}
