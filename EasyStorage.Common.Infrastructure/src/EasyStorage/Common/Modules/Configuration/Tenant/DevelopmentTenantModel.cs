/*
 * Plain settings model holding a development tenant's name and an active flag.
 */
using System.ComponentModel.DataAnnotations;

namespace EasyStorage.Common.Modules.Configuration.Tenant {
    public class DevelopmentTenantModel {
        public string Name { get; set; }
        public bool IsActive { get; set; }
    }
}
