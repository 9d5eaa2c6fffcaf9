/*
 * Paged, filtered request for operator task groups for a user, and its reply is a list of the
 * nested GetOperatorTasksResponse. The request carries paging, a text filter, the user id,
 * ordering and allocation flags, several id lists, and tri-state flags for the shape of a sale.
 * Each reply item describes one group and builds its display line in PickDescription from the
 * positional DescriptionElements list. The order of those elements therefore decides the output.
 */
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Modules.OperatorTask.OperatorTaskGroup;
using EasyStorage.Common.Modules.Warehouse.Location;
using EasyStorage.Web.Client.Api.Mobile.Infrastructure.SignalR;
using static EasyStorage.Web.Client.Api.Mobile.Infrastructure.SignalR.MobileNotificationHubConfiguration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView
{
    /// <summary>
    /// The reply is a plain list of the nested class rather than a wrapper, so no total count comes
    /// back with it.
    /// </summary>
    public class GetOperatorTasksRequest : EasyStorageApiRequest<List<GetOperatorTasksRequest.GetOperatorTasksResponse>>
    {
        public int Skip { get; set; }

        public int Take { get; set; }

        public string Filter { get; set; }

        public Guid UserId { get; set;  }

        public bool ShowIncompleteAllocationSales { get; set; }

        public bool ShowTasksFromOldestToEarliest { get; set; }

        public bool ShowAllocatedSales { get; set; }

        /// <summary>
        /// TaskGroupTypes, WarehouseIds, ZonesIds and LocationVerticalPlaceIds start as empty
        /// lists; the id lists after them have no initializer and are null until set.
        /// </summary>
        public List<OperatorTaskGroupType> TaskGroupTypes { get; set; } = new List<OperatorTaskGroupType>() { };

        public List<Guid> WarehouseIds { get; set; } = new List<Guid>() {};

        public List<int> ZonesIds { get; set; } = new List<int>() { };

        /// <summary>
        /// Elements are nullable enums, unlike List&lt;LocationVerticalPlace&gt; in
        /// GetAllTasksFromGroupFilterModel, so a null entry can be sent.
        /// </summary>
        public List<LocationVerticalPlace?> LocationVerticalPlaceIds { get; set; } = new List<LocationVerticalPlace?>() { };

        /// <summary>
        /// These four flags are nullable, so a caller can leave them unset as null, which is a
        /// value distinct from false.
        /// </summary>
        public bool? ShowSingleSales { get; set; }

        public bool? ShowMultiPickSales { get; set; }

        public bool? ShowSalesWithSinglePieceOfProduct { get; set; }

        public bool? ShowSalesWithMultiplePiecesOfProduct { get; set; }

        /// <summary>
        /// SaleTypeIds accepts null entries, which matches the nullable SaleTypeId on each reply
        /// item.
        /// </summary>
        public List<Guid?> SaleTypeIds { get; set; }

        public List<Guid> CarriersIds { get; set; }

        public List<Guid> SaleSourceIds { get; set; }

        public List<Guid> SaleTagIds { get; set; }
        
        public bool ShowPickMoveBasketTasks { get; set; }
        
        public bool ShowPickTasks { get; set; }

        public class GetOperatorTasksResponse
        {
            public Guid Id { get; set; }

            public string GroupName { get; set; }

            public bool ConcernsProduct { get; set; }
            public bool IsUserPerformer { get; set; }
            public OperatorTaskGroupState TaskGroupState { get; set; }
            public string OtherUserTaskPerformerName { get; set; }
            public OperatorTaskGroupType OperatorTaskGroupTypeId { get; set; }
            public Common.Modules.Sale.Sale.SaleState SaleStateId { get; set; }
            public Guid? SaleTypeId { get; set; }
            public DateTime? SingleSaleCreationTime { get; set; }
            public DateTime? SingleSaleDate { get; set; }
            public int SingleSalePriority { get; set; }
            public DateTime CreationTime { get; set; }

            /// <summary>
            /// Read only by index in PickDescription, so each value's meaning comes from its
            /// position, and reordering the list changes the text produced.
            /// </summary>
            public List<string> DescriptionElements { get; set; }

            public bool IsAtLeastOnePickCompleted { get; set; }
            public bool IsAnySinglePickInProgress { get; set; }
            public int NotFinishedTasksCounter { get; set; }

            public Common.Modules.Sale.MultiPick.MultiPickType? MultiPickTypeId { get; set; }

            /// <summary>
            /// AssignedUsers starts as an empty list, unlike DescriptionElements and SaleIds, which
            /// stay null unless set.
            /// </summary>
            public List<AssignmentUserModel> AssignedUsers { get; set; } = new List<AssignmentUserModel>();

            public bool IsMultiGroup { get; set; }

            /// <summary>
            /// Builds text only for pick task groups and returns an empty string for every other
            /// group type. For pick groups, DescriptionElements must be non-null and hold at least
            /// four entries, or five when entry 1 is non-empty in a single group; otherwise the
            /// indexer throws.
            /// </summary>
            public string PickDescription
            {
                get
                {
                    if (OperatorTaskGroupTypeId == OperatorTaskGroupType.PickTasksGroup)
                    {
                        if (IsMultiGroup)
                        {
                            // The multi-group layout ignores entry 1 and appends entry 3 after a
                            // bar only when it is non-empty. For example, M1, x, 12.5 and Z give
                            // "M1 (12.5 kg | Z)", and an empty entry 3 gives "M1 (12.5 kg)".
                            return $"{DescriptionElements[0]} " +
                                $"({DescriptionElements[2]} kg" +
                                $"{(!string.IsNullOrEmpty(DescriptionElements[3]) ? $" | {DescriptionElements[3]}" : string.Empty)}" +
                                $")";
                        }
                        else
                        {
                            // The single-group layout starts from entry 0 with no space before the
                            // parenthesis, and entry 1 decides which of the two formats follows.
                            var stringAltDescription = new StringBuilder(DescriptionElements[0]);

                            if (!string.IsNullOrEmpty(DescriptionElements[1]))
                            {
                                // With entry 1 present, entries 1 to 3 are joined by bars, kg
                                // follows entry 3, and entry 4 is added only when non-empty. For
                                // example, S1, A, B, 2 and an empty entry 4 give "S1(A | B | 2
                                // kg)".
                                stringAltDescription.Append(
                                $"({DescriptionElements[1]} | " +
                                $"{DescriptionElements[2]} | " +
                                $"{DescriptionElements[3]} kg" +
                                $"{(!string.IsNullOrEmpty(DescriptionElements[4]) ? $" | {DescriptionElements[4]}" : string.Empty)}" +
                                $")");
                            } else
                            {
                                // Without entry 1, a bar follows entry 2 only when it is not
                                // blank, so a whitespace-only entry 2 prints with no bar, and a
                                // null entry 3 prints as a dash. For example, S1, empty, C, 3
                                // gives "S1(C | 3 kg)", and S1 with entry 2 empty and entry 3 null
                                // gives "S1(- kg)".
                                stringAltDescription.Append(
                                $"({DescriptionElements[2]}" +
                                $"{(!string.IsNullOrWhiteSpace(DescriptionElements[2]) ? " | " : null)}" +
                                $"{DescriptionElements[3] ?? "-"} kg" +
                                $")");
                            }

                            return stringAltDescription.ToString();
                        }
                    }
                    return string.Empty;
                }
            }

            public List<Guid> SaleIds { get; set; }
            public int Priority { get; set; }
        }
    }

}
