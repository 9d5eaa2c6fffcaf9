/*
 * Empty reply for leaving a pick task; it carries no fields.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPickView
{
    public class LeaveOperatorTaskPickResponse
    {
    }
}
