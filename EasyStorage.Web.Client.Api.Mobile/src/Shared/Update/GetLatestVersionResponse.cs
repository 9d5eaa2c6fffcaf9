/*
 * Result carrying the version to update to, null unless set.
 */
using EasyStorage.Common.Infrastructure.Update;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Shared.Update
{
	public partial class GetLatestVersionResponse
	{
		public VersionToUpdateModel VersionToUpdate { get; set; }
	}
}
