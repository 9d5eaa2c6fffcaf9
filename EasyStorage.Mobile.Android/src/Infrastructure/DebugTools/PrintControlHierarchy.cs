// ReSharper disable StringLiteralTypo

namespace EasyStorage.Mobile.Android.Infrastructure.DebugTools;

public static class PrintControlHierarchy
{
    /// <summary>
    /// Recursively dumps a view and every descendant, two lines each with type, layout, actual and
    /// measured sizes; returns null if building this view's text throws.
    /// </summary>
    public static string? Print(global::Android.Views.View view, string? margin = null)
    {
        try
        {
            var sb = new Java.Lang.StringBuilder();

            // The root call passes null, so its lines get no prefix; its children get five spaces
            // then "=> ", grandchildren ten spaces then "=> ".
            var viewMargin = margin != null ? $"{margin}=> " : margin;

            sb.Append($"{viewMargin}View {view.GetType()}, {view}\n");

            sb.Append(
                $"{viewMargin} LW {view.LayoutParameters?.Width} W {view.Width}, MW {view.MeasuredWidth}, LH {view.LayoutParameters?.Height} H {view.Height} MH {view.MinimumHeight}\n");

            if (view is global::Android.Views.ViewGroup viewGroup)
            {
                for (var i = 0; i < viewGroup.ChildCount; i++)
                {
                    sb.Append(Print(viewGroup.GetChildAt(i), margin + "     "));
                }
            }

            return sb.ToString();
        }
        catch
        {
            return null;
        }
    }
}
