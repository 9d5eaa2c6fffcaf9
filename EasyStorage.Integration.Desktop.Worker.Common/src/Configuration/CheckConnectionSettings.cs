/*
 * Values for a connection check: a database connection string and an application user's login and
 * password.
 */
namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration;

public class CheckConnectionSettings
{
    public string ConnectionString { get; set; }
    public string ApplicationUserLogin { get; set; }
    public string ApplicationUserPassword { get; set; }
}
