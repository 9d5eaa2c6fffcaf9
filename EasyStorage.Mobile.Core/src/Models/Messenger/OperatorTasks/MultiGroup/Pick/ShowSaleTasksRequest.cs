/*
 * MvvmCross messenger message carrying one basic multi-pick sale model; the constructor sets it
 * once, and it is read-only afterwards.
 */
using MvvmCross.Plugin.Messenger;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.CreateMultiGroupView.Models;

namespace EasyStorage.Mobile.Core.Models.Messenger.OperatorTasks.MultiGroup.Pick;

public class ShowSaleTasksRequest : MvxMessage
{
    public SaleToMultiPickBasicModel Sale { get; }

    public ShowSaleTasksRequest(object sender, SaleToMultiPickBasicModel sale)
        : base(sender)
    {
        Sale = sale;
    }
}
