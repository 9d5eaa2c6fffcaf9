/*
 * Connection-check values with an XL company name and a license key server added.
 */
namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration.XL;

public class CheckXLConnectionSettings : CheckConnectionSettings
{
    public string XLCompanyName { get; set; }
    public string XlLicenseKeyServer { get; set; }
}
