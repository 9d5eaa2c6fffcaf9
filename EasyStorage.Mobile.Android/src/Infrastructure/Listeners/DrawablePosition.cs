namespace EasyStorage.Mobile.Android.Infrastructure.Listeners;

/// <summary>
/// Which side the drawables are on.
/// </summary>
/// <remarks>
/// See: https://developer.android.com/reference/android/widget/TextView#getCompoundDrawables().
/// </remarks>
public enum DrawablePosition
{
    Left = 0,

    Top = 1,

    Right = 2,

    Bottom = 3
}
