/*
 * Lists asset names and reads one asset's content, by name, as a string.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.Assets;

public interface IAssetService
{
    List<string> GetAll();
    string GetContent(string name);
}
