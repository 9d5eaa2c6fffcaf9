/*
 * Gives the full-screen multi-pick order list its own view model type. It takes all of its
 * behaviour from the tabbed sales list view model.
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Modules.Common.Services;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.TabsView;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.FullView;

/// <summary>
/// The primary constructor passes both services straight to the base class and keeps no copy of
/// them.
/// </summary>
public class ControlMultiPickSalesListFullViewViewModel(
    IBaseClassAggregatedService baseClassAggregatedService,
    PrintWaybillService printWaybillService) : ControlMultiPickSalesListViewModel(
    baseClassAggregatedService,
    printWaybillService);
