/*
 * Binds the "Instance" section of the instance settings file: the server base address, a name for
 * this instance, and the list of integrations it serves.
 */
namespace EasyStorage.Integration.Desktop.Driver.Infrastructure.Configuration;

public class InstanceOptions
{
    public string WebClientUrl { get; set; }
    public string InstanceName { get; set; }
    public List<IntegrationConfiguration> Integrations { get; set; }

    public class IntegrationConfiguration
    {
        public Guid Id { get; set; }
        /// <summary>
        /// A null value counts the same as false, so the integration is enabled unless this is
        /// explicitly true.
        /// </summary>
        public bool? Disabled { get; set; }
    }
}
