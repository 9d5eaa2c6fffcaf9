/*
 * Stocktake-view request to leave a task, holding only its Guid, set in the constructor and paired
 * with an empty reply.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView
{
    public class LeaveOperatorTaskStocktakeRequest : EasyStorageApiRequest<LeaveOperatorTaskStocktakeResponse>
    {
        public Guid OperatorTaskId { get; }

        public LeaveOperatorTaskStocktakeRequest(Guid operatorTaskId)
        {
            OperatorTaskId = operatorTaskId;
        }
    }
}
