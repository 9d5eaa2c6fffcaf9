/*
 * Gives the full-screen multi-pick product check its own view model type by deriving from the
 * tabbed product form view model. Every behaviour comes from that base class, and the type exists
 * so a full-screen view can be paired with it.
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Notification;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Services;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.TabsView;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.FullView;

public class ControlMultiPickProductFormFullViewViewModel : ControlMultiPickProductFormViewModel {
    /// <summary>
    /// The five services are forwarded unchanged and in the same order to the base constructor.
    /// Nothing is stored here, so all state lives in the base class.
    /// </summary>
    public ControlMultiPickProductFormFullViewViewModel(
        IBaseClassAggregatedService baseClassAggregatedService,
        IMultiPickSalesProductMatchService multiPickSalesProductMatchService,
        IMultiPickControlNotificationService multiPickControlNotificationService, 
        ICustomToastService customToastService,
        ControlProductsCacheBuilderService controlProductsCacheBuilderService) : base(
        baseClassAggregatedService,
        multiPickSalesProductMatchService,
        multiPickControlNotificationService,
        customToastService,
        controlProductsCacheBuilderService) { }
}
