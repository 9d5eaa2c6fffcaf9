/*
 * Contract for looking up sl_Tresc ids: two for fixed texts and one for a text the caller
 * supplies.
 */
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.ES.Services
{
    public interface ISubiektESActionDictionaryService
    {
        int GetEsActionInWmsValue(string connectionString);
        int GetEsActionToWmsValue(string connectionString);
        int GetWmsActionValue(string connectionString, string wmsActionValueText);
    }
}
