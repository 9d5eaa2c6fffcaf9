/*
 * Declares the redirect to admin SSO for a user name, with optional receive and control zone ids.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.AdminSso;

public interface IAdminSsoIntentLoginLauncher
{
    void RedirectToAdminSso(string userName, int? receiveZoneId, int? controlZoneId);
}
