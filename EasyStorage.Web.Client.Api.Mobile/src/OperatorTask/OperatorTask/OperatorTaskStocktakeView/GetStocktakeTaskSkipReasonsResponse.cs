/*
 * Reply listing stocktake skip reasons, each an integer Id and a Description, in the same shape as
 * the base view's list.
 */
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView
{
    public class GetStocktakeTaskSkipReasonsResponse
    {
        public List<OperatorTaskSkipReason> SkipReasons { get; set; }

        public class OperatorTaskSkipReason
        {
            public string Description { get; set; }

            public int Id { get; set; }
        }
    }
}
