/*
 * Declares short, long and error notifications, where an error takes a separate title.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.Notification;

public interface INotificationService
{
    void Notify(string text);
    void NotifyLong(string text);
    void NotifyError(string title, string message);
}
