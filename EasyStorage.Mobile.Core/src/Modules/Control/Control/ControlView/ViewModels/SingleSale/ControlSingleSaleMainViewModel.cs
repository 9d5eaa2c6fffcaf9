/*
 * View model for checking one sale's products on a mobile device. It is prepared from a sale list
 * row and then loads that sale's containers and product statistics through `DataModel`. Watchers
 * on `DataModel` keep the header model in step with the selected container and the statistics.
 * User actions finish a container, confirm a container without control, or finish the whole sale
 * through API requests, which can lead to printing a waybill and a notification. `Sale` must be
 * set by `PrepareViewModel` before `InitializeView` or any handler runs, because they all read
 * `Sale` without a null check.
 */
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Common.Modules.Control.Control;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs;
using EasyStorage.Mobile.Core.Models;
using EasyStorage.Mobile.Core.Models.EventArgs;
using EasyStorage.Mobile.Core.Models.Settings;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Controls.CurrentControlledSaleDetailsControlView;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Services;
using EasyStorage.Mobile.Core.Modules.Common.Services;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView;
using EasyStorage.Mobile.Core.Infrastructure.Enums;
using DialogService = EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale;

public class ControlSingleSaleMainViewModel : ParentBaseViewModel<SaleListRowModel>
{
    /// <summary>
    /// Used only after the whole sale is finished, and only when the tenant setting for showing
    /// waybill info after control is on.
    /// </summary>
    private readonly ISingleSaleControlNotificationService _singleSaleControlNotificationService;
    /// <summary>
    /// Used by `PrintWaybill`, which runs after a finish and is also handed to the header model as
    /// a callback.
    /// </summary>
    private readonly PrintWaybillService _printWaybillService;
    private CurrentControlledSaleDetailsControlViewModel.CurrentControlledSaleDetailsControlHeaderModel
        _currentControlledSaleDetailsControlHeaderModel;

    /// <summary>
    /// Shared state for the screen: the container list, the selected container id, and the product
    /// statistics lists. The watchers react to property changes on this object.
    /// </summary>
    public ControlSingleSaleDataModel DataModel { get; }

    /// <summary>
    /// Raised with page 1 for the product statistics list and page 2 for the product form.
    /// Subscribers do the actual page switch.
    /// </summary>
    public event EventHandler<PageNumberSetEventArgs>? OnPagenumberSet;

    public ControlSingleSaleMainViewModel(
        IBaseClassAggregatedService baseClassAggregatedService,
        ISingleSaleControlNotificationService singleSaleControlNotificationService,
        ControlSingleSaleDataModel dataModel,
        PrintWaybillService printWaybillService)
        : base(baseClassAggregatedService)
    {
        _singleSaleControlNotificationService = singleSaleControlNotificationService;
        DataModel = dataModel;
        _printWaybillService = printWaybillService;
    }

    /// <summary>
    /// Stores the row as both `Parameter` and `Sale` and seeds the selected container from the row.
    /// It then reads the default control type from tenant settings and builds the header last,
    /// because the header reads `Sale`.
    /// </summary>
    protected override void PrepareViewModel(SaleListRowModel saleListRowModel)
    {
        Parameter = saleListRowModel;
        Sale = saleListRowModel;
        DataModel.SelectedContainerId = saleListRowModel.ContainerUnderControlId;
        SingleSaleControlType = BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings
            .MobileSettings.ControlSettings.SingleSaleDefaultControlType;
        // Only phones take the scan-piece-by-piece default; on other device types
        // `AutomaticallySubmitForm` keeps its current value, which is false unless set elsewhere.
        if (BaseClassAggregatedService.DeviceTypeService.DeviceType == DeviceTypeEnum.Phone)
        {
            AutomaticallySubmitForm = BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.ControlSettings
                .SingleSaleControlScanPieceByPieceAsDefault;
        }

        SetSaleHeaderDetails();
    }

    /// <summary>
    /// Containers load first so that `RefreshContainers` can clear a selection pointing at a
    /// finished container. The statistics fetch then runs for the sale.
    /// </summary>
    public override async Task InitializeView()
    {
        await RefreshContainers();
        await DataModel.GetStatsLists(Sale.Id);
    }

    public override void SetupPropertyWatchers()
    {
        WatchSelectedContainerId();
        WatchStatsList();
    }

    /// <summary>
    /// Builds a new header model from the current `Sale` values and assigns it through the property
    /// setter, so change notification goes out for the whole header.
    /// </summary>
    private void SetSaleHeaderDetails()
    {
        CurrentControlledSaleDetailsControlHeaderModel =
            CurrentControlledSaleDetailsControlViewModel.CurrentControlledSaleDetailsControlHeaderModel
                .CreateHeaderModelForSingleSale(
                    Sale.Id,
                    Sale.SaleNumber,
                    Sale.SaleReferenceNumber,
                    Sale.SaleStateId,
                    Sale.AllowDispatchWithMissingProducts,
                    Sale.ShippingCustomerName,
                    Sale.ShippingCustomerPhoneNumber,
                    Sale.ShippingCustomerCountryName,
                    Sale.CarrierName,
                    Sale.SaleProductsWeight,
                    Sale.SaleSourceName,
                    Sale.SaleComment,
                    Sale.SaleTags,
                    Sale.AdditionalFields,
                    PrintWaybill);
    }

    /// <summary>
    /// Fills in the package name only for a single-line order of exactly one unit. For example, one
    /// product with QuantityOrdered 1 and a non-blank default package name is copied to the header.
    /// With QuantityOrdered 2, or with two products, the header keeps its previous value. A null
    /// list fails the `?.Count == 1` test and does nothing.
    /// </summary>
    private void WatchStatsList()
    {
        WatchProperty(DataModel, nameof(DataModel.AllSaleProductsStats), () =>
        {
            if (DataModel.AllSaleProductsStats?.Count == 1)
            {
                var product = DataModel.AllSaleProductsStats.FirstOrDefault();

                if (product != null && product.QuantityOrdered == 1
                                    && !string.IsNullOrWhiteSpace(product.DefaultConsumablePackageName))
                {
                    CurrentControlledSaleDetailsControlHeaderModel.SingleProductDefaultConsumablePackageName =
                        product.DefaultConsumablePackageName;
                }
            }
        });
    }

    /// <summary>
    /// When the selection changes, the header's container code becomes the matching container's
    /// barcode. It becomes null when the id is null or not in the list. The statistics are then
    /// fetched again for the sale.
    /// </summary>
    private void WatchSelectedContainerId()
    {
        WatchProperty(DataModel, nameof(DataModel.SelectedContainerId), async () =>
        {
            var container = DataModel.Containers.FirstOrDefault(c => c.Id == DataModel.SelectedContainerId);
            CurrentControlledSaleDetailsControlHeaderModel.ContainerCode = container?.Barcode;
            await DataModel.GetStatsLists(Sale.Id);
        });
    }

    /// <summary>
    /// Reloads containers for the sale's pick group and the sale itself. It keeps the current
    /// selection unless that container now reports itself finished.
    /// </summary>
    public async Task RefreshContainers()
    {
        await DataModel.GetContainers(Sale.OperatorTaskPickGroupId, Sale.Id);

        var currentlySelectedContainer = DataModel.Containers.FirstOrDefault(c => c.Id == DataModel.SelectedContainerId);

        // The property pattern also skips a null result, so a missing or absent selection is left
        // as is.
        if (currentlySelectedContainer is { IsFinished: true })
        {
            DataModel.SelectedContainerId = null;
        }
    }

    /// <summary>
    /// Attempts an automatic finish after a confirmation. It is skipped when the sale is already
    /// verified or the tenant has turned the feature off.
    /// </summary>
    private async Task CheckIfAllProductsAreConfirmedAndAutomaticallyTryToFinishControl()
    {
        if (Sale.IsSaleVerified ||
            !BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.ControlSettings
                .FinishControlWhenAllProductsAreControlled)
        {
            return;
        }

        // The `Any` guard matters because `All` on an empty list returns true, which would finish
        // a sale that has no statistics.
        if (DataModel.AllSaleProductsStats.Any())
        {
            if (DataModel.AllSaleProductsStats.All(s => s.DifferenceInQuantityAfterControl == false))
            {
                // Passes false, so the server is not asked to confirm picked quantities
                // automatically.
                await TryFinishControl(false);
            }
        }
    }

    /// <summary>
    /// Remembers the last controlled product and passes its id and quantity to the statistics
    /// fetch. Sorting by last modifications is requested when any product's state differs from the
    /// sale's state.
    /// </summary>
    public async Task UpdateProductsStatsAfterProductConfirmation(Guid productId, int quantityControlled)
    {
        DataModel.LastControlledProductId = productId;
        var sortProductsByLastMods = DataModel.AllSaleProductsStats.Any(p => p.SaleStateId != Sale.SaleStateId);
        await DataModel.GetStatsLists(Sale.Id, productId, quantityControlled, sortProductsByLastMods);
    }

    /// <summary>
    /// The automatic finish attempt runs first, and it can close the view. Containers and the
    /// header are then rebuilt.
    /// </summary>
    public async Task RefreshDataAfterProductConfirmation()
    {
        await CheckIfAllProductsAreConfirmedAndAutomaticallyTryToFinishControl();
        await RefreshContainers();
        SetSaleHeaderDetails();

        // The flags are recomputed from `SaleProductsStats`. For example, a product with
        // controlled 3 and picked 2 sets Greater, and one with controlled 1 and picked 2 sets
        // Less. Both can be true at once.
        var selectedContainer = DataModel.Containers.FirstOrDefault(c => c.Id == DataModel.SelectedContainerId);

        if (selectedContainer != null)
        {
            selectedContainer.GreaterQuantityAfterControl = DataModel.SaleProductsStats.Any(p => p.QuantityControlled > p.QuantityPicked);
            selectedContainer.LessQuantityAfterControl = DataModel.SaleProductsStats.Any(p => p.QuantityControlled < p.QuantityPicked);
        }
        
        // Tenant setting that returns the user to the statistics page after each confirmation.
        if (BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.ControlSettings
            .GoBackToProductsListAfterProductConfirmation)
        {
            NavigateToProductStats();
        }
    }


    private void NavigateToProductStats()
    {
        OnPagenumberSet?.Invoke(this, new PageNumberSetEventArgs {Page = 1});
    }


    /// <summary>
    /// Passed to the header model as its print callback and also called after a successful finish.
    /// </summary>
    private async Task PrintWaybill(Guid saleId)
    {
        await _printWaybillService.PrintSaleWaybill(saleId);
    }

    /// <summary>
    /// `FinishControl` chooses the carrier service type before sending. It does this only when the
    /// sale's carrier requires a type change, by fetching the types that don't need a change.
    /// </summary>
    public async Task TryFinishControl(bool automaticallyConfirmPickedProductQuantity)
    {
        async Task FinishControl(DialogService.IDialogModel? innerDialog)
        {
            if (Sale.CarrierRequireServiceTypeChange)
            {
                var response = await BaseClassAggregatedService.HttpApiClientFactory
                    .GetMobileApiAuthorizedClient()
                    .Execute(new GetSaleCarrierServiceTypesThatDoesntRequireServiceTypeChangeRequest(Sale.CarrierId));

                // More than one type opens a selection dialog, and exactly one is sent directly. A
                // null response or an empty list sends the finish request with no type.
                if (response?.ResponseData?.CarrierServiceTypeWithDimensions != null
                    && response.ResponseData.CarrierServiceTypeWithDimensions.Any())
                {
                    if (response.ResponseData.CarrierServiceTypeWithDimensions.Count() > 1)
                    {
                        await ShowCarrierServiceTypeSelectionDialogAndFinishSale(response,
                            automaticallyConfirmPickedProductQuantity);
                    }
                    else
                    {
                        await SendFinishControlRequest(automaticallyConfirmPickedProductQuantity,
                            response.ResponseData.CarrierServiceTypeWithDimensions.First().Id);
                    }
                }
                else
                {
                    await SendFinishControlRequest(automaticallyConfirmPickedProductQuantity);
                }
            }
            else
            {
                await SendFinishControlRequest(automaticallyConfirmPickedProductQuantity);
            }
        }

        // The yes/no dialog appears only when the sale's control profile asks for it; answering no
        // just shows a cancellation notice. The option keeps the dialog visible until
        // `FinishControl` completes.
        if (ShowConfirmationMessageForControl())
        {
            using var dialog = await BaseClassAggregatedService.DialogService.CreateDialogWithTextYesNo(
                "ControlSingleSaleTryFinishControlDialog",
                BaseClassAggregatedService.LocalizationService.GetString("control_sale_could_be_finished"),
                FinishControl,
                innerDialog =>
                {
                    BaseClassAggregatedService.NotificationService.Notify(
                        BaseClassAggregatedService.LocalizationService
                            .GetString("global_operation_canceled"));
                    return Task.CompletedTask;
                }, new DialogService.DialogOptionsModel {WaitForOnClickActionCompletionBeforeHidingDialog = true});
            // `Show` yields a task whose result is another task. The second await waits for the
            // chosen action to complete, not just for the dialog to appear.
            await await dialog.Show();
        }
        else
        {
            await FinishControl(null);
        }
    }

    /// <summary>
    /// Returns true only when the sale has a non-empty control profile id that matches a tenant
    /// profile with completion confirmation enabled. A null id, `Guid.Empty` or an unknown id all
    /// give false.
    /// </summary>
    private bool ShowConfirmationMessageForControl()
    {
        if (Sale.ControlProfileId != null && Sale.ControlProfileId != Guid.Empty)
        {
            var controlProfileSettings = BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings
                .ControlSettings.ControlProfiles.FirstOrDefault(x => x.Id == Sale.ControlProfileId);

            if (controlProfileSettings != null)
            {
                return controlProfileSettings.EnableConfirmOrderControlCompletion;
            }
        }

        return false;
    }

    /// <summary>
    /// Lists the types by short name and maps the chosen name back to its id with `First`, so with
    /// duplicate short names the first match wins. The header view comes from the externally set
    /// factory, which is given the auto-confirm flag.
    /// </summary>
    private async Task ShowCarrierServiceTypeSelectionDialogAndFinishSale(
        HttpResult<GetSaleCarrierServiceTypesThatDoesntRequireServiceTypeChangeResponse> response,
        bool automaticallyConfirmPickedProductQuantity)
    {
        using var dialog = await BaseClassAggregatedService.DialogService.CreateDialogWithSingleSelect(
            "ControlSingleSaleSelectParcelSizeDialog",
            response.ResponseData.CarrierServiceTypeWithDimensions.Select(c => c.ShortName).ToList(),
            async (innerDialog, s) =>
            {
                var selectedCarrierServiceTypeId = response.ResponseData.CarrierServiceTypeWithDimensions
                    .First(c =>
                        c.ShortName == s)
                    .Id;
                await SendFinishControlRequest(automaticallyConfirmPickedProductQuantity, selectedCarrierServiceTypeId);
            },
            new DialogService.DialogOptionsModel
            {
                Title = BaseClassAggregatedService.LocalizationService.GetString("sale_parcel_size_choice_dialog_title"),
                HeaderView = CreateCurrentControlledSaleFinishControlHeaderControl(
                    automaticallyConfirmPickedProductQuantity)
            });
        await await dialog.Show();
    }

    /// <summary>
    /// Sends the sale id, the auto-confirm flag, the control zone from the stored login settings
    /// and the optional service type. The view closes on any successful transport response, even
    /// when the sale was cancelled or the server reports no success. On failure the error code goes
    /// to the error processing service and the view stays open.
    /// </summary>
    private async Task SendFinishControlRequest
    (bool automaticallyConfirmPickedProductQuantity, Guid? selectedCarrierServiceTypeId = null)
    {
        var loginSettings = BaseClassAggregatedService.PersistentSettingsService.GetLoginSettings();

        var response = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
            .Execute(new FinishWholeSaleControlRequest(
                Sale.Id,
                automaticallyConfirmPickedProductQuantity,
                loginSettings.ControlZoneId,
                selectedCarrierServiceTypeId));

        if (response.Success)
        {
            // A cancelled sale gets a long notice and skips printing and the finish notification.
            if (response.ResponseData?.SaleWasCancelled ?? false)
            {
                BaseClassAggregatedService.NotificationService.NotifyLong(
                    BaseClassAggregatedService.LocalizationService.GetString(
                        "control_controlled_sale_has_been_cancelled"));
            }
            else if (response.Success)
            {
                // Printing and the summary notification need the server's own success flag, not
                // just a successful call.
                if (response.ResponseData?.Success ?? false)
                {
                    if (BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings
                        .ControlSettings.PrintSaleWaybill)
                    {
                        await PrintWaybill(Sale.Id);
                    }

                    if (BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings
                        .ControlSettings.SingleSaleShowWaybillInfoAfterControl)
                    {
                        // With auto-confirm, every product is listed with its picked quantity;
                        // otherwise only controlled products are listed, with the controlled
                        // quantity. For example, A picked 2 and controlled 0, and B picked 1 and
                        // controlled 1. Auto-confirm gives A×2 and B×1; otherwise the list is B×1.
                        var saleProducts = automaticallyConfirmPickedProductQuantity
                            ? DataModel.AllSaleProductsStats.Select(sp =>
                                new ISingleSaleControlNotificationService.NotifyFinishSaleModel.SaleProductModel(
                                    sp.ProductDisplayName, sp.QuantityPicked)).ToList()
                            : DataModel.AllSaleProductsStats.Where(sp => sp.QuantityControlled > 0).Select(sp =>
                                    new ISingleSaleControlNotificationService.NotifyFinishSaleModel.SaleProductModel(
                                        sp.ProductDisplayName, sp.QuantityControlled))
                                .ToList();

                        await _singleSaleControlNotificationService.NotifyControlFinished(
                            new ISingleSaleControlNotificationService.NotifyFinishSaleModel(
                                Sale.Id,
                                Sale.SaleNumber,
                                Sale.Reference,
                                Sale.InvoiceCustomerName,
                                Sale.InvoiceCustomerPhoneNumber,
                                Sale.ShippingCustomerName,
                                Sale.ShippingCustomerPhoneNumber,
                                Sale.CarrierIconName,
                                Sale.CarrierServiceTypeName,
                                saleProducts),
                            CreateCurrentControlledSaleDetailsControl());
                    }
                }
            }

            await Close();
        }
        else
        {
            BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(response.ErrorCode);
        }
    }

    /// <summary>
    /// With confirmation, a yes/no dialog comes first. A second yes/no follows when any product was
    /// under-controlled, and either "no" only shows a cancellation notice. Without confirmation,
    /// the request is sent straight away.
    /// </summary>
    public async Task FinishContainerHandler(bool withConfirmQuestion = true)
    {
        if (withConfirmQuestion)
        {
            // Computed once before the dialog opens, and only when a container is selected. With
            // no selection the second warning dialog never appears.
            var notAllProductsAreControlled = false;
            if (DataModel.SelectedContainerId != null)
            {
                notAllProductsAreControlled = DataModel.SaleProductsStats.Any(p => p.LessQuantityAfterControl);
            }

            using var dialog = await BaseClassAggregatedService.DialogService.CreateDialogWithTextYesNo(
                "ControlSingleSaleFinishContainerDialog",
                BaseClassAggregatedService.LocalizationService.GetString("control_container_confirm_finish_container"),
                async innerDialog =>
                {
                    if (notAllProductsAreControlled)
                    {
                        using var notAllProductsControlledDialog = await BaseClassAggregatedService.DialogService.CreateDialogWithTextYesNo(
                            "ControlSingleSaleFinishContainerNotAllProductsAreControlledDialog",
                            BaseClassAggregatedService.LocalizationService.GetString("control_container_finish_container_not_all_products_are_controlled"),
                            async confirmDialog =>
                            {
                                await SendFinishContainerControlRequest();
                            },
                            cancelDialog =>
                            {
                                BaseClassAggregatedService.NotificationService.Notify(
                                    BaseClassAggregatedService.LocalizationService.GetString("global_operation_canceled"));
                                return Task.CompletedTask;
                            });
                        await await notAllProductsControlledDialog.Show();
                    }
                    else
                    {
                        await SendFinishContainerControlRequest();
                    }
                },
                innerDialog =>
                {
                    BaseClassAggregatedService.NotificationService.Notify(
                        BaseClassAggregatedService.LocalizationService.GetString("global_operation_canceled"));
                    return Task.CompletedTask;
                });
            await await dialog.Show();
        }
        else
        {
            // this is to handle container finish without any confirmation 
            await SendFinishContainerControlRequest();
        }
    }

    /// <summary>
    /// Does nothing without a selected container. The id is captured before the dialog, so a
    /// selection change while the dialog is open does not change which container is confirmed.
    /// </summary>
    public async Task ConfirmContainerWithoutControlHandler()
    {
        if (DataModel.SelectedContainerId == null)
        {
            return;
        }

        var selectedContainerId = DataModel.SelectedContainerId.Value;

        using (var dialog = await BaseClassAggregatedService.DialogService.CreateDialogWithTextYesNo(
                   "ControlSingleSaleFinishControlDialog",
                   BaseClassAggregatedService.LocalizationService.GetString(
                       "control_container_confirm_finish_control"),
                   async innerDialog =>
                   {
                       var loginSettings = BaseClassAggregatedService.PersistentSettingsService.GetLoginSettings();
                       // Two calls in a row: confirm without control, then finish the container.
                       // The notice reports success only when both succeed, and any other outcome
                       // shows the generic error.
                       var response = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
                           .Execute(new ConfirmContainerWithoutControlRequest(Sale.Id, selectedContainerId,
                               loginSettings.ControlZoneId));
                       // A null `ResponseData` fails the property pattern and counts as not
                       // confirmed.
                       var isConfirmed = response.Success && response.ResponseData is {IsConfirmed: true};

                       if (isConfirmed)
                       {
                           var confirmedResponse =
                               await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
                                   .Execute(new FinishContainerControlRequest(Sale.Id, selectedContainerId,
                                       BaseClassAggregatedService.PersistentSettingsService.GetLoginSettings()
                                           .ControlZoneId));
                           isConfirmed = confirmedResponse.Success;
                       }

                       if (isConfirmed)
                       {
                           BaseClassAggregatedService.NotificationService.Notify(
                               BaseClassAggregatedService.LocalizationService.GetString(
                                   "control_container_has_been_confirmed"));
                           // The selection is not cleared here; `RefreshContainers` drops it only
                           // if the reloaded container reports finished.
                           await RefreshContainers();
                       }
                       else
                       {
                           BaseClassAggregatedService.NotificationService.Notify(
                               BaseClassAggregatedService.LocalizationService.GetString("global_unknown_error"));
                       }
                   }, innerDialog =>
                   {
                       BaseClassAggregatedService.NotificationService.Notify(
                           BaseClassAggregatedService.LocalizationService.GetString("global_operation_canceled"));
                       return Task.CompletedTask;
                   }))
        {
            await await dialog.Show();
        }
    }
    
    /// <summary>
    /// Sends nothing and shows no notice when no container is selected. On success the selection is
    /// cleared before the reload, and on failure the selection is kept.
    /// </summary>
    private async Task SendFinishContainerControlRequest()
    {
        if (DataModel.SelectedContainerId == null)
        {
            return;
        }

        if ((await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(
                new FinishContainerControlRequest(
                    Sale.Id,
                    DataModel.SelectedContainerId!.Value,
                    BaseClassAggregatedService.PersistentSettingsService.GetLoginSettings().ControlZoneId))).Success)
        {
            BaseClassAggregatedService.NotificationService.Notify(
                BaseClassAggregatedService.LocalizationService.GetString("control_container_has_been_finished"));
            DataModel.SelectedContainerId = null;
            await RefreshContainers();
        }
        else
        {
            BaseClassAggregatedService.NotificationService.Notify(
                BaseClassAggregatedService.LocalizationService.GetString("global_unknown_error"));
        }
    }

    /// <summary>
    /// Switches to the product form page through the same event as the statistics navigation.
    /// </summary>
    public void NavigateToProductForm()
    {
        OnPagenumberSet?.Invoke(this, new PageNumberSetEventArgs {Page = 2});
    }

    /// <summary>
    /// Set only in `PrepareViewModel`, from the tenant's default control type for single sales.
    /// </summary>
    public ControlType SingleSaleControlType { get; private set; }
    
    /// <summary>
    /// Declared nullable, but every method here reads it directly, so it must be set before use.
    /// </summary>
    public SaleListRowModel? Sale { get; set; }

    /// <summary>
    /// Replaced as a whole by `SetSaleHeaderDetails`; the watchers change individual fields on the
    /// current instance.
    /// </summary>
    public CurrentControlledSaleDetailsControlViewModel.CurrentControlledSaleDetailsControlHeaderModel
        CurrentControlledSaleDetailsControlHeaderModel
    {
        get { return _currentControlledSaleDetailsControlHeaderModel; }
        set { SetProperty(ref _currentControlledSaleDetailsControlHeaderModel, value); }
    }

    private bool _automaticallySubmitForm;

    /// <summary>
    /// Raises change notification through `SetProperty`. `PrepareViewModel` sets it only on phones.
    /// </summary>
    public bool AutomaticallySubmitForm
    {
        get => _automaticallySubmitForm;
        set => SetProperty(ref _automaticallySubmitForm, value);
    }

    /// <summary>
    /// Both factories start as `null!` and must be assigned before use. The first is called when
    /// the finish notification is shown, and the second when the parcel size dialog opens.
    /// </summary>
    public Func<object> CreateCurrentControlledSaleDetailsControl { get; set; } = null!;
    public Func<bool, object> CreateCurrentControlledSaleFinishControlHeaderControl { get; set; } = null!;
}
