/*
 * Process-wide mutable state registered as a singleton; the integration settings fetched from the
 * server are stored here once startup has loaded them.
 */
using EasyStorage.Integration.Desktop.Driver.Services.Integration;

namespace EasyStorage.Integration.Desktop.Driver.Infrastructure.GlobalState;

public class GlobalState
{
    /// <summary>
    /// Null until SetIntegrationSettingsFromServer runs, so readers must handle the null case.
    /// </summary>
    public IntegrationsConfigurationModel? IntegrationsConfiguration { get; private set; }
    public bool RunningAsWindowsService { get; set; }

    public void SetIntegrationSettingsFromServer(IntegrationsConfigurationModel integrationsConfiguration)
    {
        IntegrationsConfiguration = integrationsConfiguration;
    }
}
