namespace EasyStorage.Mobile.Android.Infrastructure.Components;

/// <summary>
/// A control that shows its focus itself, so the main view does not highlight it.
/// </summary>
public interface ICustomFocusHighlight
{
}
