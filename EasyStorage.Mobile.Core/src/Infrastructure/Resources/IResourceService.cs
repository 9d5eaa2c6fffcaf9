/*
 * Declares lookup of an integer drawable id from a string key.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.Resources;

public interface IResourceService
{
    int GetDrawableId(string key);
}
