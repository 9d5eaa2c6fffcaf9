/*
 * Maps the named colours the shared core asks for onto Android colour resource IDs, and resolves
 * any such ID into a System.Drawing.Color. The properties only hand back resource IDs, not colour
 * values. A caller passes one of them to GetColorByResourceId, which reads the actual colour
 * through the current top activity. The result therefore depends on the activity that is in the
 * foreground when it is called.
 */
using EasyStorage.Mobile.Core.Infrastructure.Colors;
using MvvmCross;
using MvvmCross.Platforms.Android;
using AndroidXColor = AndroidX.Core.Content.ContextCompat;

namespace EasyStorage.Mobile.Android.Infrastructure.Colors;

public class ColorService : IColorService
{
    /// <summary>
    /// Each property returns an integer resource ID from the generated Resource class, not an ARGB
    /// value, so it must go through GetColorByResourceId before it is drawn.
    /// </summary>
    public int ControlColorOrange => Resource.Color.ControlColorOrange;
    
    public int ControlQuantityTextColorCorrect => Resource.Color.ControlQuantityTextColorCorrect;
    public int ControlQuantityTextColorLess => Resource.Color.ControlQuantityTextColorLess;

    public int ControlQuantityTextColorGreater => Resource.Color.ControlQuantityTextColorGreater;

    public int ControlQuantityTextColorYellow => Resource.Color.ControlQuantityTextColorYellow;
    
    public int SaleStateNewColor => Resource.Color.SaleStateNewColor;
    
    public int SaleStatePartiallyAllocatedColor => Resource.Color.SaleStatePartiallyAllocatedColor;
    
    public int SaleStateAllocatedColor => Resource.Color.SaleStateAllocatedColor;
    
    public int SaleStatePartiallyPickedColor => Resource.Color.SaleStatePartiallyPickedColor;
    
    public int SaleStatePickedColor => Resource.Color.SaleStatePickedColor;
    
    public int SaleStateVerifiedColor => Resource.Color.SaleStateVerifiedColor;
    
    public int SaleStateVerifiedDifferentQuantityColor => Resource.Color.SaleStateVerifiedDifferentQuantityColor;
    
    public int SaleStatePartiallyDispatchedColor => Resource.Color.SaleStatePartiallyDispatchedColor;
    
    public int SaleStateDispatchedColor => Resource.Color.SaleStateDispatchedColor;
    
    public int SaleStateCancelledColor => Resource.Color.SaleStateCancelledColor;

    public int OperatorTaskGroupPausedColor => Resource.Color.OperatorTaskGroupPausedColor;
    public int OperatorTaskGroupInProgressColor => Resource.Color.OperatorTaskGroupInProgressColor;
    
    public int TransparentColor => Resource.Color.TransparentColor;
    public int SelectedItemBackroundColor => Resource.Color.SelectedItemBackroundColor;
    public int OddListItemBackroundColor => Resource.Color.OddListItemBackroundColor;
    
    public int White => Resource.Color.White;
    public int Black => Resource.Color.Black;
    
    public int TextColorForTaskAssignedToUser => Resource.Color.TextColorForTaskAssignedToUser;
    public int TextColorDistinctUiElement => Resource.Color.TextColorDistinctUiElement;

    public int TextDanger => Resource.Color.TextDanger;
    
    public int TextWarning => Resource.Color.TextWarning;
    
    public int CardBackgroundColor => Resource.Color.CardBackgroundColor;

    /// <summary>
    /// ContextCompat.GetColor looks the ID up against the activity's resources and returns a packed
    /// ARGB int. FromArgb unpacks that int into alpha, red, green and blue, so an opaque resource
    /// comes back with alpha 255.
    /// </summary>
    public System.Drawing.Color GetColorByResourceId(int resourceId)
    {
        var androidCurrentTopActivity = Mvx.IoCProvider!.Resolve<IMvxAndroidCurrentTopActivity>();
        if (androidCurrentTopActivity.Activity is not null)
        {
            return System.Drawing.Color.FromArgb(AndroidXColor.GetColor(androidCurrentTopActivity.Activity, resourceId));
        }

        // When no activity is in the foreground there is nothing to resolve resources against, so
        // white is returned for every ID.
        return System.Drawing.Color.White;
    }
}
