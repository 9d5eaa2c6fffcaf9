/*
 * The same options, with build-time validation off and scope validation still on.
 */
namespace EasyStorage.Common.Infrastructure.DependencyInjection;

public class EasyStorageServiceProviderWithoutBuildValidationOptions : EasyStorageServiceProviderOptions
{
    public EasyStorageServiceProviderWithoutBuildValidationOptions()
    {
        ValidateOnBuild = false;
    }
}
