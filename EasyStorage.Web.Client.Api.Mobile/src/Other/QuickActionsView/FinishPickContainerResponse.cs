/*
 * Empty reply for FinishPickContainerRequest, carrying no fields.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.Other.QuickActionsView
{
    public class FinishPickContainerResponse
    {
    }
}
