/*
 * Request for the latest app version, carrying the current version, the environment and a
 * force-update flag, all fixed in the constructor. Its attribute sets createUpdatedEvent to false,
 * unlike the requests without the attribute.
 */
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Infrastructure.AppVersion;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Shared.Update
{
	[EasyStorageApiRequest(createUpdatedEvent: false)]
	public partial class GetLatestVersionRequest : EasyStorageApiRequest<GetLatestVersionResponse>
	{
		public AppVersionModel CurrentVersion { get; }
		public EasyStorage.Common.Infrastructure.Environment.Environment Environment { get; }
		public bool ForceUpdate { get; }

		public GetLatestVersionRequest(AppVersionModel currentVersion, EasyStorage.Common.Infrastructure.Environment.Environment environment, bool forceUpdate)
		{
			this.CurrentVersion = currentVersion;
			this.Environment = environment;
			this.ForceUpdate = forceUpdate;
		}
	}
}
