/*
 * Pairs an operator task Guid with its source storage Guid and serves as the list item of
 * CompletePickMoveBasketTaskRequest; unlike the requests, its properties stay settable.
 */
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskMoveView
{
    public class AdditionalTaskToMove
    {
        public AdditionalTaskToMove(Guid operatorTaskId, Guid sourceStorageId)
        {
            OperatorTaskId = operatorTaskId;
            SourceStorageId = sourceStorageId;
        }

        public Guid OperatorTaskId { get; set; }

        public Guid SourceStorageId { get; set; }
    }
}
