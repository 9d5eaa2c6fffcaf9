/*
 * Service provider options that turn on both scope validation and build-time validation, and can
 * copy those two flags onto another options instance.
 */
using Microsoft.Extensions.DependencyInjection;

namespace EasyStorage.Common.Infrastructure.DependencyInjection;

public class EasyStorageServiceProviderOptions : ServiceProviderOptions
{
    public EasyStorageServiceProviderOptions()
    {
        this.ValidateScopes = true;
        this.ValidateOnBuild = true;
    }

    /// <summary>
    /// Copies only the two validation flags; other settings on the target are left unchanged.
    /// </summary>
    public void Configure(ServiceProviderOptions options)
    {
        options.ValidateScopes = this.ValidateScopes;
        options.ValidateOnBuild = this.ValidateOnBuild;
    }
}
