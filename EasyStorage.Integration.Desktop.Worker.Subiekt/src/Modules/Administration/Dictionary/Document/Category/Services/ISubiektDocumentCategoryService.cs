/*
 * Contract for getting a document category by name from the ERP database; a null result means no
 * category came back.
 */
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.Document.Category.Models;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.Document.Category.Services
{
    public interface ISubiektDocumentCategoryService
    {
        SubiektDocumentCategoryModel? GetSubiektDocumentCategory(string connectionString, string categoryName);
    }
}
