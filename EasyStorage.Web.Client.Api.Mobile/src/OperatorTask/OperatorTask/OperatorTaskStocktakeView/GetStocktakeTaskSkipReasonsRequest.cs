/*
 * Parameterless request; its type alone selects the stocktake skip reasons reply.
 */
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView
{
    public class GetStocktakeTaskSkipReasonsRequest : EasyStorageApiRequest<GetStocktakeTaskSkipReasonsResponse>
    {
    }
}
