/*
 * Contract for resolving WMS-related text entries to their integer ids in a given database.
 */
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.ES.Services;

public interface ISubiektESActionDictionaryService
{
	public int GetEsActionInWmsValue(string connectionString);

	public int GetEsActionToWmsValue(string connectionString);

	public int GetWmsActionValue(string connectionString, string wmsActionValueText);
}
