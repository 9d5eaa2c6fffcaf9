/*
 * Same options as its base, but with build-time validation off while scope validation stays on.
 */
namespace EasyStorage.Common.Infrastructure.DependencyInjection;

public class EasyStorageServiceProviderWithoutBuildValidationOptions : EasyStorageServiceProviderOptions
{
    public EasyStorageServiceProviderWithoutBuildValidationOptions()
    {
        this.ValidateOnBuild = false;
    }
}
