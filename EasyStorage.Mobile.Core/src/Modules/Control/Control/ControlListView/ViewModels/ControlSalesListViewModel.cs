/*
 * Loads pages of sales with their dispatch containers from the mobile API into a bindable list,
 * narrowed by a typed or scanned filter, and sends a chosen sale to either the single-sale or the
 * multi-pick control screen. GetSales works out the request offset from FetchedPages, then either
 * replaces the list or appends to it. If the server flags a sale whose dispatched container
 * barcode matches the filter, that sale is opened directly instead of being listed, sometimes with
 * a preselected container id. InitializeView must run before a multi-pick sale is handled, because
 * that branch reads the login settings loaded there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using EasyStorage.Common.Modules.Control.Control;
using EasyStorage.Common.Modules.OperatorTask.OperatorTask;
using EasyStorage.Common.Modules.Sale.Sale;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Models.Settings;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale;
using EasyStorage.Mobile.Core.Modules.Sale.Sale.Services;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlListView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlListView.ViewModels;

public class ControlSalesListViewModel : BaseViewModel
{
    private readonly SaleIconService _saleIconService;
    private readonly OperatorTaskPickConfigurationService _operatorTaskPickConfigurationService;
    private readonly AdditionalFieldParserService _additionalFieldParserService;

    /// <summary>
    /// A static semaphore with one slot, shared by every instance, so only one GetSales call runs
    /// at a time and later calls wait their turn.
    /// </summary>
    private static readonly SemaphoreSlim Semaphore = new(1, 1);
    private LoginSettingsModel _persistentLoginSettings;

    #region Fields 

    /// <summary>
    /// Number of non-empty pages loaded since the last replace; GetSales uses it to compute the
    /// offset of the next page.
    /// </summary>
    private int _fetchedPages = 0;
    private string _filter = null;

    private ICommand _clearFilter;
    private IMvxCommand _saleSelected;

    private MvxObservableCollection<SaleListRowModel> _sales = new MvxObservableCollection<SaleListRowModel>();

    #endregion

    public ControlSalesListViewModel(IBaseClassAggregatedService baseClassAggregatedService, SaleIconService saleIconService, OperatorTaskPickConfigurationService operatorTaskPickConfigurationService, AdditionalFieldParserService additionalFieldParserService) : base(baseClassAggregatedService)
    {
        _saleIconService = saleIconService;
        _operatorTaskPickConfigurationService = operatorTaskPickConfigurationService;
        _additionalFieldParserService = additionalFieldParserService;
    }

    public override Task InitializeView()
    {
        _persistentLoginSettings = BaseClassAggregatedService.PersistentSettingsService.GetLoginSettings();
        return Task.CompletedTask;
    }

    /// <summary>
    /// With replace true it restarts at page 0 and swaps in a new collection; otherwise it appends
    /// the next page. Example: PageSize 20 and FetchedPages 2 request skip 40, take 20.
    /// </summary>
    public async Task GetSales(bool replace)
    {
        await Semaphore.WaitAsync();

        try
        {
            int currentPage = FetchedPages;
            if (replace) currentPage = 0;

            var result = await BaseClassAggregatedService.HttpApiClientFactory
                .GetMobileApiAuthorizedClient(null)
                .Execute(new GetSalesWithDispatchContainersRequest(currentPage * PageSize, PageSize, Filter));

            var saleList = new List<GetSalesWithDispatchContainersResponse.SaleModel>();
            SaleListRowModel selectedSale = null;

            // A null result fails this test and falls to the else branch, where the
            // null-conditional chain leaves an empty list.
            if (result?.Success == false)
            {
                BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(result.ErrorCode);
            }
            else
            {
                saleList = result?.ResponseData?.Sales ?? new List<GetSalesWithDispatchContainersResponse.SaleModel>();

                // Only the first sale whose dispatched container barcode matches is used; the rest
                // of the page is dropped.
                if (saleList.Any(s => s.DispatchedContainerBarcodeMatchFilter))
                {
                    var selectedItem = saleList.First(s => s.DispatchedContainerBarcodeMatchFilter);
                    Guid? containerId = null;

                    // A container id is requested only for sales controlled as single sale, and
                    // only when the tenant settings allow that. A failed request leaves the id
                    // null.
                    if (_operatorTaskPickConfigurationService.ShouldControlAsSingleSale(selectedItem.MultiPickTypeId) && ShouldPreselectContainerBaseOnTenantSettings())
                    {
                        var containerResult = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient(null).Execute(new GetContainerIdRequest(Filter));
                        if (containerResult.Success)
                        {
                            containerId = containerResult.ResponseData.ContainerId;
                        }
                    }

                    selectedSale = new SaleListRowModel(selectedItem, _saleIconService, _additionalFieldParserService, containerId);
                    // The filter is cleared after a match, so later page loads run without the
                    // scanned barcode.
                    Filter = string.Empty;
                }
            }

            var addedSales = new MvxObservableCollection<SaleListRowModel>();
            // When a sale was auto-selected, no rows are built, so a replace leaves an empty list
            // and FetchedPages stays 0.
            if (selectedSale == null)
            {
                addedSales.AddRange(saleList.Select(s => new SaleListRowModel(s, _saleIconService, _additionalFieldParserService, null)));
            }

            if (replace)
            {
                // Resetting here, before the increment below, makes a replace that returns rows
                // end at 1.
                FetchedPages = 0;
                Sales = addedSales;
            }
            else if (addedSales.Any())
            {
                Sales.AddRange(addedSales);
            }

            // The counter advances only when rows arrived, so an empty page asks for the same
            // offset again next time.
            if (addedSales.Any()) FetchedPages++;

            // Navigation runs while the semaphore is still held, so any queued GetSales waits
            // until it finishes.
            if (selectedSale != null)
            {
                await SaleSelectedHandler(selectedSale);
            }
        }
        catch (Exception e)
        {
            // Errors are logged and swallowed; the finally block still releases the semaphore so
            // later loads are not blocked.
            BaseClassAggregatedService.LoggerService.CreateEvent($"{e.Message}").AddException(e).LogError();
        }

        finally
        {
            Semaphore.Release();
        }
    }

    /// <summary>
    /// Both tenant settings must hold: container control is allowed and the single-sale default
    /// control type is box label.
    /// </summary>
    private bool ShouldPreselectContainerBaseOnTenantSettings()
    {
        return BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.ControlSettings.AllowToControlByContainer &&
               BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.ControlSettings.SingleSaleDefaultControlType == ControlType.BoxLabel;
    }

    private async Task SaleSelectedHandler(SaleListRowModel selectedSale)
    {
        // The sale's multi-pick type decides the route, either the single-sale screen or the
        // multi-pick path below.
        if (_operatorTaskPickConfigurationService.ShouldControlAsSingleSale(selectedSale.MultiPickTypeId))
        {
            await ShowViewModel<ControlSingleSaleMainViewModel, SaleListRowModel>(selectedSale);
        }
        else
        {
            // Multi-pick control needs a control zone from the saved login settings; without one
            // the user is notified and nothing opens.
            if (!_persistentLoginSettings.ControlZoneId.HasValue)
            {
                BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("control_multi_pick_control_zone_not_specified"));
                return;
            }

            if (selectedSale.DoNotAllowControlOnMultipleControlZones)
            {
                // The server decides whether control may start in this zone; a false
                // ResponseData.Success means it was already started in another zone.
                var res = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient(null).Execute(new StartMultiPickControlRequest(selectedSale.OperatorTaskPickGroupId, _persistentLoginSettings.ControlZoneId.Value));
                if (res.Success)
                {
                    if (res.ResponseData.Success)
                    {
                        await ShowViewModel<ControlMultiPickMainViewModel, SaleListRowModel>(selectedSale);
                    }
                    else
                    {
                        // The localized message gets the group and zone names put into its
                        // %groupname% and %zonename% placeholders.
                        using var dialog = await BaseClassAggregatedService.DialogService.CreateDialogWithTextOk("ControlMultiPickSingleSaleControlAlreadyStartedInDifferentZoneDialog",
                            BaseClassAggregatedService.LocalizationService
                                .GetString("control_multi_pick_single_sale_control_already_started_in_different_zone")
                                .Replace("%groupname%", selectedSale.MultiPickGroupName)
                                .Replace("%zonename%", res.ResponseData.SingleControlZoneAssignedZoneName),
                            _ => Task.CompletedTask);
                        // Show yields a task whose result is itself awaited, so the dialog is
                        // disposed only after that inner task completes.
                        await await dialog.Show();
                    }
                }
                else
                {
                    // A failed API call goes to the shared error processing and no screen opens.
                    BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(res.ErrorCode);
                }
            }
            else
            {
                await ShowViewModel<ControlMultiPickMainViewModel, SaleListRowModel>(selectedSale);
            }
        }
    }

    /// <summary>
    /// Read from the paging options on each access, so each request uses the current default page
    /// size.
    /// </summary>
    public int PageSize => BaseClassAggregatedService.PagingOptions.Value.DefaultDataPageSize;

    public MvxObservableCollection<SaleListRowModel> Sales
    {
        get => _sales;
        set => SetProperty(ref _sales, value);
    }

    private int FetchedPages
    {
        get => _fetchedPages;
        set => SetProperty(ref _fetchedPages, value);
    }

    public string Filter
    {
        get => _filter;
        // The incoming value passes through GetScannedCodeIfContainsMarkers before it is stored
        // and change notification is raised.
        set => SetProperty(ref _filter, value.GetScannedCodeIfContainsMarkers());
    }

    public ICommand ClearFilter
    {
        get
        {
            // A new command is built on every read of the property; it empties the filter.
            _clearFilter = new MvxCommand(() => Filter = string.Empty);

            return _clearFilter;
        }
    }

    /// <summary>
    /// Created on first use and reused after that; it passes the tapped row to SaleSelectedHandler.
    /// </summary>
    public ICommand SaleSelected => _saleSelected ??= new MvxAsyncCommand<SaleListRowModel>(SaleSelectedHandler);
}
