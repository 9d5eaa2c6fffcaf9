/*
 * Request wrapping a single completion model, fixed by the constructor, that names the source and
 * destination storages, the task, the user, a quantity and an optional product.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPutAwayView
{
    public class CompletePutAwayTaskRequest : EasyStorageApiRequest<CompletePutAwayTaskResponse>
    {
        public CompletePutAwayTaskRequest(PutawayTaskCompletionModel completionModel)
        {
            CompletionModel = completionModel;
        }

        public PutawayTaskCompletionModel CompletionModel { get; }

        public class PutawayTaskCompletionModel
        {
            public Guid SourceStorageId { get; set; }

            public Guid DestinationStorageId { get; set; }

            /// <summary>
            /// Only ProductId is nullable here, while the replenishment model requires its
            /// ProductId.
            /// </summary>
            public Guid? ProductId { get; set; }

            public Guid OperatorTaskId { get; set; }

            public int Quantity { get; set; }

            public Guid UserId { get; set; }
        }
    }
}
