/*
 * Request to start a pick task and fetch its data. It has no constructor and is filled by object
 * initializer; StorageId and the multi-pick type are nullable and may stay unset.
 */
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Modules.Sale.MultiPick;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPickView
{
    public class StartTaskAndGetTaskDataRequest : EasyStorageApiRequest<StartTaskAndGetTaskDataResponse>
    {
        public Guid OperatorTaskId { get; set; }

        public Guid UserId { get; set; }

        public MultiPickType? OperatorTaskGroupMultiPickTypeId { get; set; }

        public Guid OperatorTaskGroupId { get; set; }

        public Guid? StorageId { get; set; }
    }
}
