/*
 * Builds a request that names an operator task group and an integer control zone id, both set once
 * in the constructor. Its base type's argument is the memberless LeaveMultiPickControlResponse.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class LeaveMultiPickControlRequest : EasyStorageApiRequest<LeaveMultiPickControlResponse>
    {
        public Guid OperatorTaskGroupId { get; }
        public int ControlZoneId { get; }

        public LeaveMultiPickControlRequest(Guid operatorTaskGroupId, int controlZoneId)
        {
            OperatorTaskGroupId = operatorTaskGroupId;
            ControlZoneId = controlZoneId;
        }
    }
}
