/*
 * Contract for getting a document category by name from a given database; the implementation shown
 * creates the category when none matches.
 */
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.Document.Category.Models;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.Document.Category.Services;

public interface ISubiektDocumentCategoryService
{
	SubiektDocumentCategoryModel GetSubiektDocumentCategory(string connectionString, string categoryName);
}
