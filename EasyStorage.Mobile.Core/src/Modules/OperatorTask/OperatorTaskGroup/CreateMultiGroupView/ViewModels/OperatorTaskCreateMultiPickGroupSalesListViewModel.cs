/*
 * Pages the sales that can be multi-pick grouped into Sales, and lets the user highlight one sale
 * or check several. Tapping a sale highlights its row and publishes a ShowSaleTasksRequest through
 * the messenger, which the task list view model handles. The Group command checks the number of
 * checked sales against the tenant's minimum and maximum and asks for confirmation in a yes/no
 * dialog. On yes it sends CreateMultiGroupRequest, and on success it reloads the list from the
 * first page. All loads share _page, so paging continues from the last page that loaded.
 */
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.CreateMultiGroupView.Models;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.CreateMultiGroupView;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.Text;
using System.Windows.Input;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.CreateMultiGroupView.ViewModels
{
    public class OperatorTaskCreateMultiPickGroupSalesListViewModel : ChildBaseViewModel<OperatorTaskCreateMultiGroupMainViewModel>
    {
        /// <summary>
        /// Zero-based index of the last page that loaded. It is set to -1 on a reset so that the
        /// next increment starts at page 0.
        /// </summary>
        private int _page;
        private MvxObservableCollection<SaleToMultiPickBasicModel> _sales = new MvxObservableCollection<SaleToMultiPickBasicModel>();
        private ICommand _showSaleTasks;
        private ICommand _group;

        public OperatorTaskCreateMultiPickGroupSalesListViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
        {
        }

        public async Task GetSalesToGroup(bool replace)
        {
            if(replace)
            {
                _page = -1;
                Sales.Clear();
            }

            // With a page size of 20, the third call (page 2) asks for offset 40 and takes 20
            // rows.
            _page++;
            int take = BaseClassAggregatedService.PagingOptions.Value.DefaultDataPageSize;
            var response = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new GetMultiPickSalesToGroupRequest(_page * take, take));

            if(response.Success)
            {
                foreach (var saleToGroup in response.ResponseData.Sales)
                {
                    // New rows start unchecked with a transparent background, so a replace also
                    // drops earlier checks and highlight.
                    Sales.Add(new SaleToMultiPickBasicModel()
                    {
                        Id = saleToGroup.Id,
                        Reference = saleToGroup.Reference,
                        ReferenceNumber = saleToGroup.ReferenceNumber,
                        SaleNumber = saleToGroup.SaleNumber,
                        SaleStateId = saleToGroup.SaleStateId,
                        InvoiceCustomerReference = saleToGroup.InvoiceCustomerReference,
                        Weight = saleToGroup.Weight,
                        SaleItemBackgroundColor = BaseClassAggregatedService.ColorService.GetColorByResourceId(BaseClassAggregatedService.ColorService.TransparentColor),
                    });
                }
            }
            else
            {
                // Undoes the increment so the next call asks for the same page again; after a
                // failed replace this returns _page to -1.
                _page--;
            }
        }

        /// <summary>
        /// Clears the highlight on every row, highlights the tapped sale, then tells the task list
        /// which sale to show.
        /// </summary>
        public void PublishShowSaleTasksEvent(SaleToMultiPickBasicModel sale)
        {
            foreach (var item in Sales)
            {
                item.SaleItemBackgroundColor = BaseClassAggregatedService.ColorService.GetColorByResourceId(BaseClassAggregatedService.ColorService.TransparentColor);
            }

            sale.SaleItemBackgroundColor = BaseClassAggregatedService.ColorService.GetColorByResourceId(BaseClassAggregatedService.ColorService.SelectedItemBackroundColor);

            // SaleItemBackgroundColor is a plain auto-property that raises no change event, so the
            // new colours only reach the view when the collection itself is swapped.
            Sales = new MvxObservableCollection<SaleToMultiPickBasicModel>(Sales); // reraise OnPropertyChanged for Sales

            // OperatorTaskCreateMultiPickGroupTasksListViewModel subscribes to this message and
            // loads that sale's tasks.
            BaseClassAggregatedService.Messenger.Publish(new EasyStorage.Mobile.Core.Models.Messenger.OperatorTasks.MultiGroup.Pick.ShowSaleTasksRequest(this, sale));
        }

        /// <summary>
        /// Runs for the Group command. It validates the number of checked sales, then asks for
        /// confirmation before anything is sent.
        /// </summary>
        private async Task GroupOperatorTaskGroups()
        {
            var sales = Sales.Where(s => s.IsChecked).ToList();

            // Both limits are inclusive. With a minimum of 2 and a maximum of 5, checking 1 or 6
            // sales shows the error and returns, while checking 2 to 5 sales continues.
            if (sales.Count() < BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.MultiPickSettings.SalesMinQuantityForMultiGroup || sales.Count > BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.MultiPickSettings.SalesMaxQuantityForMultiGroup)
            {
                // The localized message has %salesMinQuantity% and %salesMaxQuantity%
                // placeholders, which are filled with the tenant limits.
                BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("operator_task_create_multi_group_error")
                    .Replace("%salesMinQuantity%", BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.MultiPickSettings.SalesMinQuantityForMultiGroup.ToString())
                    .Replace("%salesMaxQuantity%", BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.MultiPickSettings.SalesMaxQuantityForMultiGroup.ToString()));

                return;
            }

            var sb = new StringBuilder($"{BaseClassAggregatedService.LocalizationService.GetString("operator_task_create_multi_group_confirmation")}");

            foreach (var sale in sales)
            {
               // Each checked sale adds its number and reference to the confirmation text,
               // followed by a line break.
               sb.AppendLine($"{sale.SaleNumber} ({sale.ReferenceNumber})");
            }

            // Yes sends the group request; no only shows a cancellation notice and changes
            // nothing.
            using (var dialog = await BaseClassAggregatedService.DialogService.CreateDialogWithTextYesNo("OperatorTaskCreateMultiPickGroupDialog",sb.ToString(), 
                                                                               async (IDialogModel _) => { 
                                                                                   await SendGroupSalesRequest();
            }, (IDialogModel yesNo) => {
                BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("global_operation_canceled"));
                return Task.CompletedTask;
            }))
            {
                // Show yields a task whose result is another task, and both are awaited before the
                // using block disposes the dialog.
                await await dialog.Show();
            }
        }

        /// <summary>
        /// Reads the checked rows again when the user confirms, so the ids sent are the ones
        /// checked at that moment.
        /// </summary>
        private async Task SendGroupSalesRequest()
        {
            var sales = Sales.Where(s => s.IsChecked).Select(s => s.Id).ToList();

            var response = await BaseClassAggregatedService.HttpApiClientFactory
                .GetMobileApiAuthorizedClient()
                .Execute(new CreateMultiGroupRequest(sales));

            if (!response.Success)
            {
                // Only these two error codes show a message; any other failure returns without
                // notice and leaves the list unchanged.
                switch (response.ErrorCode)
                {
                    case BusinessLogicErrorCode.CreateMultiPickGroupSaleListAlreadyGrouped:
                        BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("create_multi_pick_at_leat_one_sale_is_already_grouped"));
                        break;
                    case BusinessLogicErrorCode.CreateMultiPickGroupSaleListNotInAllocatedState:
                        BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("create_multi_pick_at_leat_one_sale_is_not_in_allocated_state"));
                        break;
                }

                return;
            }

            BaseClassAggregatedService.NotificationService.NotifyLong(string.Format(BaseClassAggregatedService.LocalizationService.GetString("operator_task_create_multi_group_success")));

            // Reloads from page 0 and replaces the list, which clears all checks and the
            // highlight.
            await GetSalesToGroup(true);
        }

        public MvxObservableCollection<SaleToMultiPickBasicModel> Sales
        {
            get { return _sales; }
            set { SetProperty(ref _sales, value); }
        }

        /// <summary>
        /// Both commands are created on first access and then reused.
        /// </summary>
        public ICommand ShowSaleTasks => _showSaleTasks ??= new MvxCommand<SaleToMultiPickBasicModel>(PublishShowSaleTasksEvent);
        public ICommand Group => _group ??= new MvxAsyncCommand(GroupOperatorTaskGroups);        
    }
}
