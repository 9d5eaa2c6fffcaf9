/*
 * Defines a request that sends an application's name, type, current version and environment.
 * Through its base class it is typed to return GetLatestVersionResponse, whose single nullable
 * property holds the version to update to.
 */
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Infrastructure.Application;
using EasyStorage.Common.Infrastructure.AppVersion;
using EasyStorage.Common.Infrastructure.Environment;
using EasyStorage.Common.Infrastructure.RequestErrors.Exceptions;
using EasyStorage.Common.Infrastructure.Update;

namespace EasyStorage.Web.Api.Integration.Modules.Shared.Update;

[EasyStorageApiRequest]
public class GetLatestVersionRequest(
    string applicationName,
    ApplicationType applicationType,
    AppVersionModel currentVersion,
    Common.Infrastructure.Environment.Environment environment) : EasyStorageApiRequest<GetLatestVersionResponse, NoRequestException>
{
    public string ApplicationName { get; } = applicationName;
    /// <summary>
    /// Unlike the other three values, this one has a setter, so it can be changed after
    /// construction.
    /// </summary>
    public ApplicationType ApplicationType { get; set; } = applicationType;
    public AppVersionModel CurrentVersion { get; } = currentVersion;
    public Common.Infrastructure.Environment.Environment Environment { get; } = environment;
}

public class GetLatestVersionResponse
{
    public VersionToUpdateModel? VersionToUpdate { get; set; }
}
