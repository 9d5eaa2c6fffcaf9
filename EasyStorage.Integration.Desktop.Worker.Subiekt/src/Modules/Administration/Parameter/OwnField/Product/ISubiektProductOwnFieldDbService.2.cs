/*
 * Contract for mapping a product own-field name to the column that stores it.
 */
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Parameter.OwnField.Product;

public interface ISubiektProductOwnFieldDbService
{
	string GetProductOwnFieldTypeName(string connectionString, string fieldName);
}
