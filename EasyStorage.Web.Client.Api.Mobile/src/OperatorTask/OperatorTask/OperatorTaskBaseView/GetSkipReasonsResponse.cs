/*
 * Reply paired with GetSkipReasonsRequest, listing skip reasons, each an integer Id and a
 * Description; the list stays null unless assigned.
 */
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskBaseView
{
    public class GetSkipReasonsResponse
    {
        public List<OperatorTaskSkipReason> SkipReasons { get; set; }

        public class OperatorTaskSkipReason
        {
            public string Description { get; set; }

            public int Id { get; set; }
        }
    }
}
