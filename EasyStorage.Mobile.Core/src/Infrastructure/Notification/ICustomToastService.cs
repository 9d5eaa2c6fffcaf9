namespace EasyStorage.Mobile.Core.Infrastructure.Notification;

public interface ICustomToastService
{
    /// <summary>
    /// Show a toast with custom view
    /// </summary>
    /// <param name="platformViewObject">
    /// just an object that encapsulates the platform specific view
    /// </param>
    /// <param name="durationMs">the toast will be shown for the specified amount of milliseconds</param>
    void ShowCustomView(object platformViewObject, int durationMs);

    void CancelCurrentToast();
}
