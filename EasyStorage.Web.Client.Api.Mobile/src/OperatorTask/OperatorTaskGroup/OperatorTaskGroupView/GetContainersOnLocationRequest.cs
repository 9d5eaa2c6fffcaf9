/*
 * Names one location by id; its reply lists containers through GetContainersOnLocationResponse.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView
{
    public class GetContainersOnLocationRequest : EasyStorageApiRequest<GetContainersOnLocationResponse>
    {
        public Guid LocationId { get; }

        public GetContainersOnLocationRequest(Guid locationId)
        {
            LocationId = locationId;
        }
    }
}
