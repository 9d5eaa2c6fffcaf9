/*
 * Maps a text to its sl_Tresc id. The implementation gives 0 when the text is absent.
 */
namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.ES.Services
{
    public interface INavireoESActionDictionaryService
    {
        int GetWmsActionValue(string connectionString, string wmsActionValueText);
    }
}
