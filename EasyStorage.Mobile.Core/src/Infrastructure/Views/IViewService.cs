/*
 * Declares one query that reports whether the last view is visible.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.Views;

public interface IViewService
{
    bool IsLastViewVisible();
}
