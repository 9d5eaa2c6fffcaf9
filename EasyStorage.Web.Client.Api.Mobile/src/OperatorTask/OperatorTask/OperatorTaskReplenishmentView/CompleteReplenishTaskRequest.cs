/*
 * Request wrapping a replenishment completion model that names the user, task, source and
 * destination storages, product and quantity. The wrapper is fixed at construction, but the
 * model's fields remain settable.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskReplenishmentView
{
    public class CompleteReplenishTaskRequest : EasyStorageApiRequest<CompleteReplenishTaskResponse>
    {
        public CompleteReplenishmentRequestModel CompleteReplenishmentRequest { get; }

        public CompleteReplenishTaskRequest(CompleteReplenishmentRequestModel completeReplenishmentRequest)
        {
            CompleteReplenishmentRequest = completeReplenishmentRequest;
        }

        public class CompleteReplenishmentRequestModel
        {
            public Guid UserId { get; set; }

            public Guid OperatorTaskId { get; set; }

            public Guid SourceStorageId { get; set; }

            public Guid DestinationStorageId { get; set; }

            public Guid ProductId { get; set; }

            public int Quantity { get; set; }
        }
    }
}
