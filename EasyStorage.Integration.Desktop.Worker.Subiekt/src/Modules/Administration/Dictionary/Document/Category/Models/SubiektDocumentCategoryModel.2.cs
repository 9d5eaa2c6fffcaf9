/*
 * Row shape for a category read from sl_Kategoria; Dapper fills it by matching column names.
 */
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.Document.Category.Models;

public class SubiektDocumentCategoryModel
{
	public int kat_Id { get; set; }
	public string kat_Nazwa { get; set; }
}
