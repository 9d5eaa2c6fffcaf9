using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Modules.Configuration.Tenant;
using EasyStorage.Common.Modules.Control.Control;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Shared.Shared
{
	[EasyStorageApiRequest(createUpdatedEvent: false)]
	public partial class GetSharedDataRequest : EasyStorageApiRequest<GetSharedDataResponse>
	{

	}
}
