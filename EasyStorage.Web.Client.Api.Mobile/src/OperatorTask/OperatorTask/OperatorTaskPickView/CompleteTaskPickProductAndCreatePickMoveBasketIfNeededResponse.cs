/*
 * Reply to a completed pick. It lists the sales whose quantities the pick raised, says whether a
 * next pick task was created and gives its id, and holds an optional pick-move basket task id.
 * AffectedSales starts as an empty list, so it is not null unless a caller sets it to null.
 */
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPickView
{
    public class CompleteTaskPickProductAndCreatePickMoveBasketIfNeededResponse
    {
        public List<CompleteTaskPickProductAffectedSales> AffectedSales { get; set; } = new List<CompleteTaskPickProductAffectedSales>();

        public bool NextPickTaskCreated { get; set; }

        public Guid? NextPickTaskId { get; set; }

        public Guid? CreatePickMoveBasketOperatorTaskId { get; set; }
    }

    public class CompleteTaskPickProductAffectedSales
    {
        public string SaleReference { get; set; }

        public string SaleImportSourceReference { get; set; }

        public string SaleImportSourceType { get; set; }

        public int QuantityIncreased { get; set; }
    }
}
