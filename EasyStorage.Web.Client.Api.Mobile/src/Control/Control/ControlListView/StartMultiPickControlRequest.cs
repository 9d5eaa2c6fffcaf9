/*
 * Starts control of a multi-pick task group in a given control zone. The answer gives a success
 * flag and a zone name.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlListView
{
    public class StartMultiPickControlRequest : EasyStorageApiRequest<StartMultiPickControlResponse>
    {
        public Guid OperatorTaskGroupId { get; }
        public int ControlZoneId { get; }

        public StartMultiPickControlRequest(Guid operatorTaskGroupId, int controlZoneId)
        {
            OperatorTaskGroupId = operatorTaskGroupId;
            ControlZoneId = controlZoneId;
        }
    }
}
