/*
 * Exposes two icon identifiers as strings, one for global OK and one for global info.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.Icons;

public interface IIconService
{
    string GlobalOkIcon { get; }
    string GlobalInfoIcon { get; }
}
