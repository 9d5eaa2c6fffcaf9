/*
 * Contract for mapping a text value to its sl_Tresc id.
 */
namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.ES.Services;

public interface INavireoESActionDictionaryService
{
    int GetWmsActionValue(string connectionString, string wmsActionValueText);
}
