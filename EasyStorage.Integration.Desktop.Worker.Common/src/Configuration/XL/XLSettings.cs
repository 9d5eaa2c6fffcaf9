namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration.XL;

/// <summary>
/// What every XL command needs to log in to XL through its API.
/// </summary>
public class XLSettings
{
    public string ConnectionString { get; set; }
    public string OperatorLogin { get; set; }
    public string OperatorPassword { get; set; }
    public string XLCompanyName { get; set; }
    public string XlLicenseKeyServer { get; set; }
}
