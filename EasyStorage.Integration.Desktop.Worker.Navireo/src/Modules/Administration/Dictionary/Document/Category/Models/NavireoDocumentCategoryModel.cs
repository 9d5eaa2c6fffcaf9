/*
 * Holds one sl_Kategoria row, with properties filled by matching column names.
 */
namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.Document.Category.Models
{
    public class NavireoDocumentCategoryModel
    {
        public int kat_Id { get; set; }
        public string? kat_Nazwa { get; set; }
    }
}
