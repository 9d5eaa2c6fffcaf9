/*
 * Contract letting fragments handle back presses, given the activity's default action.
 */
namespace EasyStorage.Mobile.Android.Infrastructure.BaseFragments;

using System;

public interface IFragmentWithBackButtonImplementationBase
{
    public void BackPressed(Action backPressedActivityImpl);
}
