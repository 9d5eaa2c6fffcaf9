/*
 * Empty reply for leaving a stocktake task; it has no fields.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView
{
    public class LeaveOperatorTaskStocktakeResponse
    {
    }
}
