/*
 * Contract notifying a view pager fragment that it became visible.
 */
namespace EasyStorage.Mobile.Android.Infrastructure.BaseFragments;

public interface IViewPagerFragmentVisibility
{
    void FragmentVisible();
}
