/*
 * Service provider options with scope validation and build-time validation both on by default.
 * Configure copies just these two flags onto another options object.
 */
namespace EasyStorage.Common.Infrastructure.DependencyInjection;

using Microsoft.Extensions.DependencyInjection;

public class EasyStorageServiceProviderOptions : ServiceProviderOptions
{
    public EasyStorageServiceProviderOptions()
    {
        ValidateScopes = true;
        ValidateOnBuild = true;
    }

    public void Configure(ServiceProviderOptions options)
    {
        options.ValidateScopes = ValidateScopes;
        options.ValidateOnBuild = ValidateOnBuild;
    }
}
