/*
 * Reuses the tab product-stats view model unchanged as its own type for the full view, passing the
 * aggregated service straight to the base.
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.TabsView;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.FullView;

public class ControlMultiPickProductsStatsFullViewViewModel(IBaseClassAggregatedService baseClassAggregatedService) : ControlMultiPickProductsStatsViewModel(baseClassAggregatedService);
