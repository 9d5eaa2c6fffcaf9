/*
 * Loads the sales orders of the parent multi-pick task group from the mobile API and exposes them
 * as a bindable list. GetReferencedItems fetches through GetItems only while the list is empty, so
 * a loaded list is kept and later calls do nothing. ParentViewModel.TaskGroupModel must be set
 * before loading.
 */
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Models.OperatorTasks.TaskTypes.Pick;
using EasyStorage.Mobile.Core.Models.OperatorTasks;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView.ViewModels;
using MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPickView;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskPickView.ViewModels
{
    public class OperatorTaskMultiPickSalesListViewModel : ChildBaseViewModel<OperatorTaskGroupMainViewModel>
    {
        /// <summary>
        /// Assigning a new collection through SetProperty raises a change notification for this
        /// property, so bound views rebind to the new list.
        /// </summary>
        public MvxObservableCollection<OperatorTaskMultiGroupReferencedItemModel> ReferencedItems { get => _referencedItems; set => SetProperty(ref _referencedItems, value); }
        private MvxObservableCollection<OperatorTaskMultiGroupReferencedItemModel> _referencedItems = [];

        public OperatorTaskMultiPickSalesListViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
        {
        }

        protected async Task<IEnumerable<OperatorTaskMultiGroupReferencedItemModel>> GetItems()
        {
            var result = new List<OperatorTaskMultiGroupReferencedItemModel>();

            // The request is keyed by the parent group's Id.
            var response = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new GetSalesInMultiPickGroupRequest(ParentViewModel.TaskGroupModel.Id));

            // A failed response, null data or null Sales returns an empty list instead of
            // throwing.
            if (response.Success && response.ResponseData != null && response.ResponseData.Sales != null)
                foreach (var item in response.ResponseData.Sales)
                    result.Add(new OperatorTaskMultiPickSaleItemModel(item.Id, item.SaleNumber, item.Reference));

            return result;
        }

        public async Task GetReferencedItems()
        {
            // An empty result leaves the list empty, so the next call asks the server again.
            if (ReferencedItems != null && ReferencedItems.Any())
                return;

            var newItems = await GetItems();
            // The list is filled before it is assigned, so bindings see one property change rather
            // than a list growing item by item.
            var items = new MvxObservableCollection<OperatorTaskMultiGroupReferencedItemModel>();

            foreach (var item in newItems)
                items.Add(item);

            ReferencedItems = items;
        }
    }
}
