/*
 * Declares one query that reports whether fragment state has already been saved.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.Navigation;

public interface IFragmentStateService
{
    bool IsStateSaved();
}
