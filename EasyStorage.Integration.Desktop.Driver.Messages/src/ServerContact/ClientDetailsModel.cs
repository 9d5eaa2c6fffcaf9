/*
 * Describes a client as a tenant (name and Guid) plus a list of integrations. Each integration has
 * an id, name, reference, type, and worker and driver versions held as AppVersionModel values.
 */
using EasyStorage.Common.Infrastructure.AppVersion;

namespace EasyStorage.Integration.Desktop.Driver.Messages.ServerContact;

public class ClientDetailsModel
{
    public List<IntegrationModel> Integrations { get; set; }
    public TenantModel Tenant { get; set; }

    public class IntegrationModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Reference { get; set; }
        public string Type { get; set; }
        public AppVersionModel WorkerVersion { get; set; }
        public AppVersionModel DriverVersion { get; set; }
    }

    public class TenantModel
    {
        public string Name { get; set; }
        public Guid Id { get; set; }
    }
}
