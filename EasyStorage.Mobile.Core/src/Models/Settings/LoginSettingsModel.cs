/*
 * Holds login credentials together with the optional receive and control zone ids chosen for the
 * user.
 */
namespace EasyStorage.Mobile.Core.Models.Settings;

public class LoginSettingsModel
{
    public string UserName { get; set; }
    public string Password { get; set; }
    public int? ReceiveZoneId { get; set; }
    public int? ControlZoneId { get; set; }
}
