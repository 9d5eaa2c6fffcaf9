/*
 * A full-view variant of the single-sale product stats tab that adds nothing of its own and
 * forwards its service aggregate to ControlSingleSaleProductsStatsViewModel.
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale.TabsView;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale.FullView;

public class
    ControlSingleSaleProductsStatsFullViewViewModel : ControlSingleSaleProductsStatsViewModel
{
    public ControlSingleSaleProductsStatsFullViewViewModel(IBaseClassAggregatedService baseClassAggregatedService) :
        base(baseClassAggregatedService)
    {
    }
}
