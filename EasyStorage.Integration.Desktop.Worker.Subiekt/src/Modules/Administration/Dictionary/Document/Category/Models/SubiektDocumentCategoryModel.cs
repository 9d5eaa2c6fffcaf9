/*
 * Row shape for sl_Kategoria reads; the property names match the selected columns, so Dapper fills
 * them.
 */
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.Document.Category.Models
{
    public class SubiektDocumentCategoryModel
    {
        public int kat_Id { get; set; }
        public string kat_Nazwa { get; set; } = null!;
    }
}
