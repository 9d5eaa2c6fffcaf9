/*
 * Provides a distinct view-model type whose state and behaviour all come from the inherited
 * product form view model; it only forwards its injected services.
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Services;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale.TabsView;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale.FullView;

public class ControlSingleSaleProductFormFullViewViewModel : ControlSingleSaleProductFormViewModel
{
    /// <summary>
    /// Services reach the base constructor unchanged and in the same order, so any change to the
    /// base's parameters must be mirrored here.
    /// </summary>
    public ControlSingleSaleProductFormFullViewViewModel(IBaseClassAggregatedService baseClassAggregatedService, ISingleSaleControlNotificationService singleSaleControlNotificationService, ControlProductsCacheBuilderService controlProductsCacheBuilderService) : base(baseClassAggregatedService, singleSaleControlNotificationService, controlProductsCacheBuilderService)
    {
    }
}
