/*
 * Request sent when a pick task is completed, paired with
 * CompleteTaskPickProductAndCreatePickMoveBasketIfNeededResponse. It has no constructor and every
 * property is publicly settable, so callers fill it with an object initializer. Any field left
 * unset keeps its default: an empty Guid, zero, false or null.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPickView
{
    public class CompleteTaskPickCreateMoveBasketIfNeededAndReturnTasksFromGroup : EasyStorageApiRequest<CompleteTaskPickProductAndCreatePickMoveBasketIfNeededResponse>
    {
        public Guid UserId { get; set; }

        public Guid OperatorTaskId { get; set; }

        public Guid OperatorTaskGroupId { get; set; }

        public Guid SourceStorageId { get; set; }

        public Guid ContainerId { get; set; }

        public Guid ProductId { get; set; }

        public int ProductMeasurementUnitId { get; set; }

        public int TaskQuantity { get; set; }

        /// <summary>
        /// Sent next to TaskQuantity, so a pick that falls short, say 3 of 5, can be reported with
        /// both numbers.
        /// </summary>
        public int QuantityPicked { get; set; }

        public bool CreateStoctake { get; set; }

        public string StoctakeComment { get; set; }

        public DateTime? StocktakeCreationTime { get; set; }

        public bool FinishContainerEvenIfThereAreStillNotCompletedPickTasksLeft { get; set; }

        public int? TaskSourceZoneId { get; set; }

        public bool IsLastPickTaskFromGroupForUser { get; set; }

        public bool IsLastTaskFromGroupForUser { get; set; }

        public bool IsLastTaskFromGroup { get; set; }

        public int? SuggestedContainerSequenceForCurrentUser { get; set; }
    }
}
