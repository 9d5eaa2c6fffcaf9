/*
 * A messenger message that carries the container on a location picked during a stocktake task,
 * together with its sender. Both are fixed when it is created.
 */
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView.ViewModels;
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView.Models;

public class StocktakeContainerSelected : MvxMessage
{
    public ContainerOnLocation Container { get; }

    public StocktakeContainerSelected(object sender, ContainerOnLocation container) : base(sender)
    {
        Container = container;
    }
}
