/*
 * Exposes app colors as int values for control quantity states, sale states, task groups, list
 * backgrounds, text and cards. It also has a lookup that turns a resource id into a
 * System.Drawing.Color.
 */
using System.Drawing;

namespace EasyStorage.Mobile.Core.Infrastructure.Colors;

public interface IColorService
{
    int ControlColorOrange { get; }
    int ControlQuantityTextColorCorrect { get; }
    int ControlQuantityTextColorLess { get; }
    int ControlQuantityTextColorGreater { get; }
    int ControlQuantityTextColorYellow { get; }
    int SaleStateNewColor { get; }
    int SaleStatePartiallyAllocatedColor { get; }
    int SaleStateAllocatedColor { get; }
    int SaleStatePartiallyPickedColor { get; }
    int SaleStatePickedColor { get; }
    int SaleStateVerifiedColor { get; }
    int SaleStateVerifiedDifferentQuantityColor { get; }
    int SaleStatePartiallyDispatchedColor { get; }
    int SaleStateDispatchedColor { get; }
    int SaleStateCancelledColor { get; }
    int OperatorTaskGroupPausedColor { get; }
    int OperatorTaskGroupInProgressColor { get; }
    int TransparentColor { get; }
    int SelectedItemBackroundColor { get; }
    int OddListItemBackroundColor { get; }
    int White { get; }
    int Black { get; }
    int TextColorForTaskAssignedToUser { get; }
    int TextColorDistinctUiElement { get; }
    int TextDanger { get; }
    int TextWarning { get; }
    int CardBackgroundColor { get; }
    /// <summary>
    /// Returns a System.Drawing.Color, unlike the int properties above, so callers that mix the two
    /// must convert between them.
    /// </summary>
    Color GetColorByResourceId(int resourceId);
}
