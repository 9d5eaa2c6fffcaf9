/*
 * Payload of an admin SSO login token: tenant, user identity, expiry and role names, where the
 * role list is empty by default.
 */
namespace EasyStorage.Common.Infrastructure.AdminSso;

public sealed class AdminSsoLoginTokenModel
{
    public Guid TenantId { get; set; }
    public Guid UserId { get; set; }
    public string UserName { get; set; }
    public string UserEmail { get; set; }
    public long ExpiresAt { get; set; }
    public List<string> RoleNames { get; set; } = [];
}
