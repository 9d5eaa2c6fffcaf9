/*
 * Adds no members; passes the aggregated service to ParentBaseViewModel, and
 * StoragesLocationsViewModel names it as its parent type.
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;

namespace EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StoragesView.ViewModels;

public class StoragesMainViewModel : ParentBaseViewModel
{
    public StoragesMainViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
    {
    }
}
