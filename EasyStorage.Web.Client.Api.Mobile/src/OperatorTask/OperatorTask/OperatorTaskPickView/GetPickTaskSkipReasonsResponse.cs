/*
 * Reply with one skip reason, Id and Description, in its own nested type separate from the base
 * view's.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPickView
{
    public class GetPickTaskSkipReasonsResponse
    {
        public OperatorTaskSkipReason SkipReason { get; set; }

        public class OperatorTaskSkipReason
        {
            public string Description { get; set; }

            public int Id { get; set; }
        }
    }
}
