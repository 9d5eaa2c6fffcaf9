/*
 * Shows the operator tasks of the sale chosen in the sales list. PrepareViewModel subscribes to
 * ShowSaleTasksRequest, and Dispose releases that subscription. Each message sets SelectedSale,
 * whose setter updates the selection flags and the header text. It then fills OperatorTasks,
 * either from the rows cached per sale id in _taskDict or from GetTasksRelatedToSaleRequest.
 * Responses that arrive after another sale was chosen are cached but not shown.
 */
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Common.Modules.OperatorTask.OperatorTaskGroup;
using EasyStorage.Common.Modules.Sale.Sale;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.CreateMultiGroupView.Models;
using EasyStorage.Mobile.Core.Modules.Sale.Sale.Services;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.CreateMultiGroupView;
using MvvmCross.Base;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using EasyStorage.Mobile.Core.Models.Messenger.OperatorTasks.MultiGroup.Pick;
using EasyStorage.Mobile.Core.Models.OperatorTasks;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.CreateMultiGroupView.ViewModels
{
    // View Model
    public class OperatorTaskCreateMultiPickGroupTasksListViewModel : ChildBaseViewModel<OperatorTaskCreateMultiGroupMainViewModel>, IDisposable
    {
        /// <summary>
        /// Starts true because no sale is chosen yet. The SelectedSale setter keeps it the opposite
        /// of _saleIsSelected.
        /// </summary>
        private bool _saleIsNotSelected = true;
        private MvxObservableCollection<OperatorTaskListRowModel> _operatorTasks = new MvxObservableCollection<OperatorTaskListRowModel>();
        private MvxSubscriptionToken _showSaleTasksToken;
        private readonly SaleIconService _saleIconService;
        /// <summary>
        /// Rows per sale id, added after a successful load so that later taps on the same sale need
        /// no request. Entries are only ever added here.
        /// </summary>
        private readonly Dictionary<Guid, List<OperatorTaskListRowModel>> _taskDict = new Dictionary<Guid, List<OperatorTaskListRowModel>>();
        private bool _saleIsSelected;
        private SaleToMultiPickBasicModel _selectedSale;
        private string _selectedSaleNo;

        public OperatorTaskCreateMultiPickGroupTasksListViewModel(IBaseClassAggregatedService baseClassAggregatedService, SaleIconService saleIconService) : base(baseClassAggregatedService)
        {
            _saleIconService = saleIconService;
        }

        public override void PrepareViewModel()
        {
            // The ??= keeps a repeated PrepareViewModel call from adding a second subscription.
            _showSaleTasksToken ??= BaseClassAggregatedService.Messenger.Subscribe<ShowSaleTasksRequest>(async e => await GetAndShowTasks(e.Sale));
        }

        public void Dispose()
        {
            // Releases the subscription taken in PrepareViewModel.
            BaseClassAggregatedService.Messenger.UnsubscribeIfNotNull<ShowSaleTasksRequest>(_showSaleTasksToken);
        }

        private async Task GetAndShowTasks(SaleToMultiPickBasicModel sale)
        {
            // The new selection and the emptied list show at once, before any request finishes; a
            // failed request leaves the list empty.
            SelectedSale = sale;
            OperatorTasks.Clear();

            if (_taskDict.ContainsKey(sale.Id))
            {
                foreach (var t in _taskDict[sale.Id])
                {
                    OperatorTasks.Add(t);
                }
            }
            else
            {
                var tasks = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
                               .Execute(new GetTasksRelatedToSaleRequest(sale.Id));
                
                if (tasks.Success)
                {
                    // A successful response without a task list caches nothing, so the next tap on
                    // this sale requests it again.
                    if (tasks.ResponseData?.Tasks != null)
                    {
                        var taskCount = 0;
                        var rows = new List<OperatorTaskListRowModel>();
                        foreach (var task in tasks.ResponseData.Tasks)
                        {
                            // Each row gets the server's TotalCount and its zero-based position;
                            // e.g. the third of 7 tasks gets 7 and 2.
                            rows.Add(new(task, sale.SaleStateId,
                                BaseClassAggregatedService.GlobalStateService.UserData.Id,
                                BaseClassAggregatedService.LocalizationService,
                                BaseClassAggregatedService.ResourceService,
                                BaseClassAggregatedService.ColorService, _saleIconService,
                                tasks.ResponseData.TotalCount, taskCount));

                            ++taskCount;
                        }

                        // Cached even if the user has moved on, so returning to this sale later
                        // needs no request.
                        _taskDict[sale.Id] = rows;

                        // Another sale may have been tapped while this call was waiting, and its
                        // list must not be overwritten by this older response.
                        if (SelectedSale?.Id != sale.Id)
                        {
                            return;
                        }

                        // Cleared again because another call for the same sale may have filled the
                        // list while this one waited, which would otherwise leave duplicate rows.
                        OperatorTasks.Clear();
                        foreach (var t in rows)
                        {
                            OperatorTasks.Add(t);
                        }
                    }
                }
            }
        }

        public bool SaleIsNotSelected
        {
            get { return _saleIsNotSelected; }
            set { SetProperty(ref _saleIsNotSelected, value); }
        }
        public bool SaleIsSelected
        {
            get { return _saleIsSelected; }
            set { SetProperty(ref _saleIsSelected, value); }
        }
        public SaleToMultiPickBasicModel SelectedSale 
        {
            get => _selectedSale;
            // Keeps SaleIsNotSelected, SaleIsSelected and SelectedSaleNo in step with the
            // selection. Sale S1 with reference R9 gives "S1 (R9)", and null gives an empty
            // string.
            set
            {
                SetProperty(ref _selectedSale, value);
                SaleIsNotSelected = value == null;
                SaleIsSelected = value != null;
                SelectedSaleNo = value != null ? value.SaleNumber + " (" + value.ReferenceNumber + ")" : string.Empty;
            }
        }

        public string SelectedSaleNo
        {
            get { return _selectedSaleNo; }
            set { SetProperty(ref _selectedSaleNo, value); }
        }

        public MvxObservableCollection<OperatorTaskListRowModel> OperatorTasks
        {
            get { return _operatorTasks; }
            set { SetProperty(ref _operatorTasks, value); }
        }
    }
}
