namespace EasyStorage.Mobile.Android.Infrastructure.Components;

/// <summary>
/// A control that may hold focus; GlobalFocusManager keeps other views from taking it.
/// </summary>
public interface IFocusableControl
{
}
