/*
 * Asks to skip the stocktake on a location and optionally a container, naming the user, the task
 * and a numeric skip reason. The response gives a Success flag.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Stocktake.StocktakeProcessView
{
    public class SkipStocktakeOnLocationRequest : EasyStorageApiRequest<SkipStocktakeOnLocationResponse>
    {
        public Guid LocationId { get; }
        public Guid? ContainerId { get; }
        public Guid UserId { get; }
        public Guid TaskId { get; }
        /// <summary>
        /// SkipReasonId is a plain int, and nothing here checks it against a set of known reasons.
        /// </summary>
        public int SkipReasonId { get; }

        public SkipStocktakeOnLocationRequest(Guid locationId, Guid? containerId, Guid userId, Guid taskId, int skipReasonId)
        {
            LocationId = locationId;
            ContainerId = containerId;
            UserId = userId;
            TaskId = taskId;
            SkipReasonId = skipReasonId;
        }
    }

    public class SkipStocktakeOnLocationResponse
    {
        public bool Success { get; set; }
    }
}
