// Part of the stand-in web server: the shape of its settings file.
using EasyStorage.Common.Infrastructure.AppVersion;

namespace EasyStorage.Server;

public class ServerSettings
{
    public TenantSettings Tenant { get; set; } = new();
    public string WebAppApiRoute { get; set; } = "/ws/integration-driver";
    /// <summary>Empty: the admin app is this server too.</summary>
    public string? WebAdminUrl { get; set; }
    public string AdminAppApiRoute { get; set; } = "/ws/integration-driver-admin";
    public int CheckUpdateEveryNumberOfSeconds { get; set; }
    public List<IntegrationSettings> Integrations { get; set; } = [];
    public List<VersionSettings> Versions { get; set; } = [];

    public class TenantSettings
    {
        public Guid Id { get; set; }
        public string Name { get; set; } = "";
    }

    public class IntegrationSettings
    {
        public Guid Id { get; set; }
        public string Name { get; set; } = "";
        public string Reference { get; set; } = "";
        public string Type { get; set; } = "";
    }

    /// <summary>A version on offer for an application type (its number in ApplicationType), packed from Folder.</summary>
    public class VersionSettings
    {
        public int ApplicationType { get; set; }
        public AppVersionModel AppVersion { get; set; } = new();
        public string Folder { get; set; } = "";
    }
}
