/*
 * Contract for getting a document category by name, which the implementation creates when it is
 * absent.
 */
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.Document.Category.Models;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.Document.Category.Services;

public interface INavireoDocumentCategoryService
{
    NavireoDocumentCategoryModel GetNavireoDocumentCategory(string connectionString, string categoryName);
}
