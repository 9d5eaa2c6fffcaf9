/*
 * Reply to CompleteReplenishTaskRequest holding one Success flag.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskReplenishmentView
{
    public class CompleteReplenishTaskResponse
    {
        public bool Success { get; set; }
    }
}
