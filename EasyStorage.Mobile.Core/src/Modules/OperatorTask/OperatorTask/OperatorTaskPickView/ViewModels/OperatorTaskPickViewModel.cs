/*
 * View model for one pick task: the operator takes a product from a source storage and puts it
 * into a pick container. PrepareViewModel builds the header texts from the task row.
 * InitializeView starts the task on the server and fills the suggested container, the product and
 * storage caches and the preselected product. InitModel fills the source storage, the allowed
 * products and the destination container from the row. Property watchers recompute button
 * visibility, the product-selected flag and the container weight forecast whenever Container or
 * ProductsSelected change. The Pick commands check the quantity, may ask for confirmation, send
 * the completion request, call the configured webhooks and publish messenger events that start
 * follow-up tasks.
 */
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Common.Modules.OperatorTask.OperatorTask;
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Command;
using EasyStorage.Mobile.Core.Infrastructure.FormattedText;
using EasyStorage.Mobile.Core.Infrastructure.TemporaryFeatures.PickWebhook;
using EasyStorage.Mobile.Core.Models.Messenger.OperatorTasks;
using EasyStorage.Mobile.Core.Models.OperatorTasks;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Models.Storage;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskBaseView.ViewModels;
using EasyStorage.Mobile.Core.Models.Messenger.OperatorTasks.TaskCompleted;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductAutocompleteControlView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductsView.Services;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskBaseView;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPickView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Shared.Shared;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using EasyStorage.Common.Modules.Stock.MeasurementUnit;
using EasyStorage.Common.Modules.Stock.Product;
using MvvmCross.Plugin.Messenger;
using static EasyStorage.Mobile.Core.Modules.Stock.Products.ProductAutocompleteControlView.ViewModels.ProductsAutocompleteViewModel;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskPickView.ViewModels
{
    public class OperatorTaskPickViewModel : OperatorTaskBaseViewModel
    {
        /// <summary>
        /// Opens the product details dialog from both product click commands built in
        /// PrepareViewModel.
        /// </summary>
        private readonly IShowProductDetailsDialogViewService _showProductDetailsDialogViewService;
        /// <summary>
        /// Decides by the task group's multi-pick type whether suggested baskets and containers are
        /// shown or auto-filled.
        /// </summary>
        private readonly OperatorTaskPickConfigurationService _operatorTaskPickConfigurationService;
        /// <summary>
        /// Set to true by ConfigureProductControl or InitModel according to the tenant's auto-type
        /// settings; this class never resets it to false, so once set it stays set for the life of
        /// the view model.
        /// </summary>
        private bool _autoTypeProductSkuInPickForm;
        /// <summary>
        /// Set only in InitModel, and only when the task has a source storage; it makes InitModel
        /// fill SourceStorage even when the previous task used a different storage.
        /// </summary>
        private bool _autoTypeLocationInPickForm;
        /// <summary>
        /// Creates one HTTP client per webhook URL in CallWebhookIfApplicable.
        /// </summary>
        private readonly HttpClientServiceFactory _httpClientServiceFactory;
        /// <summary>
        /// Used only in the webhook client's error callback; other logging goes through the
        /// aggregated service's logger.
        /// </summary>
        private readonly ILoggerService<OperatorTaskPickViewModel> _loggerService;

        /// <summary>
        /// Filled by InitModel with at most one id, the task's source storage; it stays empty when
        /// the task has no source storage.
        /// </summary>
        private List<Guid> _sourceAllowedLocationsIds;
        public List<Guid> SourceAllowedLocationsIds { get => _sourceAllowedLocationsIds; set => SetProperty(ref _sourceAllowedLocationsIds, value); }
        /// <summary>
        /// Built by InitModel: empty when the task has no product, otherwise one entry whose
        /// desired amount is the task quantity.
        /// </summary>
        private MvxObservableCollection<AllowedProductModel> _allowedProducts;
        public MvxObservableCollection<AllowedProductModel> AllowedProducts { get => _allowedProducts; set => SetProperty(ref _allowedProducts, value); }

        /// <summary>
        /// True when the source storage type is Container. InitModel uses it to choose which
        /// barcode fills SourceStorage and which deleted-storage message is shown.
        /// </summary>
        private bool _sourceStorageIsContainer;
        public bool SourceStorageIsContainer { get => _sourceStorageIsContainer; set => SetProperty(ref _sourceStorageIsContainer, value); }

        /// <summary>
        /// Destination pick container. It may be set from the suggested container (InitializeView)
        /// or from the task's destination storage (InitModel). CompletePick and FinishContainer
        /// read its Id directly, so those commands expect a container to be chosen.
        /// </summary>
        private StorageFullModel _container;
        public StorageFullModel Container { get => _container; set => SetProperty(ref _container, value); }

        /// <summary>
        /// Display text for the suggested basket: the sequence, followed by the barcode in brackets
        /// when the container already exists.
        /// </summary>
        private string _suggestedPickContainer;
        public string SuggestedPickContainer { get => _suggestedPickContainer; set => SetProperty(ref _suggestedPickContainer, value); }

        /// <summary>
        /// Sales returned when the task starts. The first sale decides the per-item scan rule, and
        /// all ids are sent when a destination storage is looked up.
        /// </summary>
        private List<StartTaskAndGetTaskDataResponse.SaleModel> _salesRelatedToTask;
        public List<StartTaskAndGetTaskDataResponse.SaleModel> SalesRelatedToTask { get => _salesRelatedToTask; set => SetProperty(ref _salesRelatedToTask, value); }

        /// <summary>
        /// Computed in ConfigureProductControl; when true it stops the product from being
        /// preselected because the previous task had the same product and storage.
        /// </summary>
        private bool _perItemProductScanRequired;
        public bool PerItemProductScanRequired { get => _perItemProductScanRequired; set => SetProperty(ref _perItemProductScanRequired, value); }

        /// <summary>
        /// Localized forecast text; null while no forecast can be computed or the request fails.
        /// </summary>
        private string _containerWeightForecast;
        public string ContainerWeightForecast { get => _containerWeightForecast; set => SetProperty(ref _containerWeightForecast, value); }

        /// <summary>
        /// True only when a positive weight limit exists and the forecast exceeds it.
        /// </summary>
        private bool _containerWillBeOverloaded;
        public bool ContainerWillBeOverloaded { get => _containerWillBeOverloaded; set => SetProperty(ref _containerWillBeOverloaded, value); }

        /// <summary>
        /// Recomputed by HandleFinishContainerButtonsVisibility whenever the form's validity or
        /// Container changes.
        /// </summary>
        private bool _isFinishContainerButtonVisible;
        public bool IsFinishContainerButtonVisible { get => _isFinishContainerButtonVisible; set => SetProperty(ref _isFinishContainerButtonVisible, value); }

        /// <summary>
        /// InitModel writes the backing field directly, so that assignment raises no property
        /// change notification.
        /// </summary>
        private bool _createStocktakeIfPickedLessThanInSpecificInTask;
        public bool CreateStocktakeIfPickedLessThanInSpecificInTask { get => _createStocktakeIfPickedLessThanInSpecificInTask; set => SetProperty(ref _createStocktakeIfPickedLessThanInSpecificInTask, value); }

        private string _sourceLocationCode;
        public string SourceLocationCode { get => _sourceLocationCode; set => SetProperty(ref _sourceLocationCode, value); }

        private string _sourceStorageCode;
        public string SourceStorageCode { get => _sourceStorageCode; set => SetProperty(ref _sourceStorageCode, value); }

        /// <summary>
        /// Set nowhere in this class.
        /// </summary>
        private string _sourceLocationStorageCode;
        public string SourceLocationStorageCode { get => _sourceLocationStorageCode; set => SetProperty(ref _sourceLocationStorageCode, value); }

        /// <summary>
        /// Set by InitModel only when the row marks the source storage as deleted. PickHandler then
        /// refuses to pick, and skipping takes a dedicated path.
        /// </summary>
        private string _deletedStorageMessage;
        public string DeletedStorageMessage { get => _deletedStorageMessage; set => SetProperty(ref _deletedStorageMessage, value); }

        /// <summary>
        /// Highlight colour when the next task uses the same source storage, white otherwise (see
        /// InitModel).
        /// </summary>
        private Color _sourceStorageCodeColor;
        public Color SourceStorageCodeColor { get => _sourceStorageCodeColor; set => SetProperty(ref _sourceStorageCodeColor, value); }

        /// <summary>
        /// Source storage the product is taken from. CompletePick sends its Id, so it must be
        /// filled, by InitModel or by the form, before picking.
        /// </summary>
        private StorageFullModel _sourceStorage;
        public StorageFullModel SourceStorage { get => _sourceStorage; set => SetProperty(ref _sourceStorage, value); }

        /// <summary>
        /// Starts as an empty collection and is replaced as a whole by ConfigureProductControl; the
        /// watchers in SetupPropertyWatchers are keyed on this property's name.
        /// </summary>
        private MvxObservableCollection<ProductSelectedExternalModel> _productsSelected = new MvxObservableCollection<ProductSelectedExternalModel>();
        public MvxObservableCollection<ProductSelectedExternalModel> ProductsSelected { get => _productsSelected; set => SetProperty(ref _productsSelected, value); }

        private bool _isProductSelected;
        public bool IsProductSelected { get => _isProductSelected; set => SetProperty(ref _isProductSelected, value); }

        /// <summary>
        /// Created on first access and reused afterwards; it runs PickHandler.
        /// </summary>
        private IMvxAsyncCommand _pick;
        public IMvxAsyncCommand Pick => _pick ?? (_pick = new NonParallelCommandAsync(PickHandler));

        /// <summary>
        /// Runs PickAndFinishContainerHandler, which completes the pick and also closes the
        /// container.
        /// </summary>
        private IMvxCommand _pickAndFinishContainerCommand;
        public IMvxCommand PickAndFinishContainerCommand => _pickAndFinishContainerCommand ?? (_pickAndFinishContainerCommand = new NonParallelCommandAsync(PickAndFinishContainerHandler));

        /// <summary>
        /// Runs FinishContainer, which closes the container without picking.
        /// </summary>
        private IMvxCommand _finishContainerCommand;
        public IMvxCommand FinishContainerCommand => _finishContainerCommand ?? (_finishContainerCommand = new NonParallelCommandAsync(FinishContainer));

        /// <summary>
        /// "Go to" text followed by the storage code, built in PrepareViewModel.
        /// </summary>
        private string _pickLocation;
        public string PickLocation { get => _pickLocation; set => SetProperty(ref _pickLocation, value); }
        /// <summary>
        /// Copied from the task row in PrepareViewModel.
        /// </summary>
        private int _countOfOperatorTasks;
        public int CountOfOperatorTasks { get => _countOfOperatorTasks; set => SetProperty(ref _countOfOperatorTasks, value); }
        /// <summary>
        /// Set in InitializeView only when the suggested pick basket is displayed. CompletePick
        /// sends its Sequence only when it does not refer to an existing container.
        /// </summary>
        public StartTaskAndGetTaskDataResponse.SuggestedPickContainerModel SuggestedContainerModel { get; set; }

        /// <summary>
        /// One-element list built from the Storage returned when the task starts; it is left
        /// unchanged when that Storage is null.
        /// </summary>
        private List<StorageFullModel> _storagesCache;
        public List<StorageFullModel> StoragesCache { get => _storagesCache; set => SetProperty(ref _storagesCache, value); }

        /// <summary>
        /// Products returned when the task starts. GetProductFromCache returns null until
        /// InitializeView has filled this collection.
        /// </summary>
        private MvxObservableCollection<ProductAutocompleteItemModel> _productsCache;
        public MvxObservableCollection<ProductAutocompleteItemModel> ProductsCache { get => _productsCache; set => SetProperty(ref _productsCache, value); }
        /// <summary>
        /// Info icon, a space and the product display name, built in PrepareViewModel.
        /// </summary>
        public ITextFormatted PickProductText { get; set; }
        /// <summary>
        /// Quantity text with an optional "Nx" badge for consecutive identical pick tasks; see
        /// BuildPickAmountText.
        /// </summary>
        public ITextFormatted PickAmountText { get; set; }
        public ICommand PickProductTextClicked { get; set; }
        public ICommand PickProductImageClicked { get; set; }

        /// <summary>
        /// Medium primary image URL of the first returned product, shown only when the tenant
        /// enables product images on the pick form.
        /// </summary>
        private string _productImg;
        public string ProductImg { get => _productImg; set => SetProperty(ref _productImg, value); }

        private bool _productImgVisible;
        public bool ProductImgVisible { get => _productImgVisible; set => SetProperty(ref _productImgVisible, value); }

        /// <summary>
        /// Stores the services used by this view model; everything else is set up later by
        /// PrepareViewModel, InitializeView and InitModel.
        /// </summary>
        public OperatorTaskPickViewModel(IBaseClassAggregatedService baseClassAggregatedService,
                                            IShowProductDetailsDialogViewService showProductDetailsDialogViewService,
                                            OperatorTaskPickConfigurationService operatorTaskPickConfigurationService,
                                            HttpClientServiceFactory httpClientServiceFactory,
                                            ILoggerService<OperatorTaskPickViewModel> loggerService)
                                            : base(baseClassAggregatedService)
        {
            _showProductDetailsDialogViewService = showProductDetailsDialogViewService;
            _operatorTaskPickConfigurationService = operatorTaskPickConfigurationService;
            _httpClientServiceFactory = httpClientServiceFactory;
            _loggerService = loggerService;
        }

        /// <summary>
        /// Builds the header texts and the two product click commands from the task row after the
        /// base class has prepared its part.
        /// </summary>
        protected override void PrepareViewModel(OperatorTaskListRowModel task)
        {
            // Called first so that the base class has stored the row before this method reads from
            // it.
            base.PrepareViewModel(task);

            // The icon, a space and then the name are appended in this order to one formatted
            // text.
            PickProductText = BaseClassAggregatedService.FormattedTextFactory.Create().AddImage(BaseClassAggregatedService.IconService.GlobalInfoIcon).AddText(" ").AddText(task.ProductDisplayName);

            // Opens the product details; it does nothing when the task has no product id.
            PickProductTextClicked = new NonParallelCommandAsync(async () =>
            {
                if (task.ProductId.HasValue)
                    await _showProductDetailsDialogViewService.Show(task.ProductId.Value, BaseClassAggregatedService, false);
            });

            // Copied here so the view can bind to it without reading the row.
            CountOfOperatorTasks = task.CountOfOperatorTasks;

            // For a container the code names its location as well, for example container "C12" at
            // location "A-01" gives "C12 (A-01)"; any other storage type gives only its own
            // barcode.
            string storageCode = task.SourceStorageStorageTypeId == StorageType.Container ? task.SourceStorageBarcode + " (" + task.SourceStorageLocationBarcode + ")" : task.SourceStorageBarcode;
            PickLocation = $"{BaseClassAggregatedService.LocalizationService.GetString("operator_task_pick_location_go_to")} {storageCode}";
            // The badge in this text depends on the other tasks of the group, so it is built once
            // from the row passed in.
            PickAmountText = BuildPickAmountText(task);

            // Same as the text click command except for the final flag passed to the details
            // dialog.
            PickProductImageClicked = new NonParallelCommandAsync(async () =>
            {
                if (task.ProductId.HasValue)
                    await _showProductDetailsDialogViewService.Show(task.ProductId.Value, BaseClassAggregatedService, true);
            });
        }

        /// <summary>
        /// Starts the task on the server and fills the view from the response. Failure closes the
        /// view before any property is set. On success, ConfigureProductControl runs last because
        /// it needs the filled product cache and sales.
        /// </summary>
        public override async Task InitializeView()
        {
            // Sends the task, the user, the group with its multi-pick type and the source storage,
            // so the server can start the task and return its data.
            var apiResult = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new StartTaskAndGetTaskDataRequest { OperatorTaskId = OperatorTaskRowModel.Id, UserId = BaseClassAggregatedService.GlobalStateService.UserData.Id, OperatorTaskGroupMultiPickTypeId = OperatorTaskRowModel.OperatorTaskGroupMultiPickTypeId, OperatorTaskGroupId = OperatorTaskRowModel.OperatorTaskGroupId, StorageId = OperatorTaskRowModel.SourceStorageId });
            // On failure the error is reported and the view closes; nothing below runs.
            if (!apiResult.Success)
            {
                BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(apiResult.ErrorCode);
                await Close();
                return;
            }

            // The image shows only when the tenant setting is on and the first returned product
            // has a non-blank medium image URL; otherwise it is hidden.
            if (BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.PickSettings.ShowProductImageOnPickForm
                && !string.IsNullOrWhiteSpace(apiResult.ResponseData.Products.FirstOrDefault()?.ImagePrimaryMediumUrl))
            {
                ProductImg = apiResult.ResponseData.Products.FirstOrDefault()?.ImagePrimaryMediumUrl;
                ProductImgVisible = true;
            }
            else
                ProductImgVisible = false;

            // Two independent checks follow, both keyed on the task group's multi-pick type.
            if (apiResult.ResponseData.SuggestedPickContainer != null)
            {
                if (_operatorTaskPickConfigurationService.ShouldDisplaySuggestedPickBasket(OperatorTaskRowModel.OperatorTaskGroupMultiPickTypeId))
                {
                    SuggestedContainerModel = apiResult.ResponseData.SuggestedPickContainer;
                    // For example, sequence 3 with barcode "B77" shows "3 (B77)" for an existing
                    // container and "3" for one not yet created.
                    SuggestedPickContainer = SuggestedContainerModel.IsExistingPickContainer
                        ? $"{SuggestedContainerModel.Sequence} ({SuggestedContainerModel.Barcode})"
                        : $"{SuggestedContainerModel.Sequence}";

                    // Auto-fill needs a real id (not Guid.Empty), the configuration allowing it
                    // and the tenant's multi-pick setting; otherwise only the text is shown.
                    if (SuggestedContainerModel.Id != Guid.Empty
                        && _operatorTaskPickConfigurationService.ShouldAutoFillPickBasketWithSuggestedContainer(OperatorTaskRowModel.OperatorTaskGroupMultiPickTypeId)
                        && BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.PickSettings.PickAutoTypeContainerInPickFormForMultiPickPP)
                    {
                        Container = new StorageFullModel
                        {
                            Id = SuggestedContainerModel.Id,
                            Barcode = SuggestedContainerModel.Barcode,
                            StorageTypeId = SuggestedContainerModel.StorageTypeId
                        };
                    }
                }
                // Runs independently of the block above and without the Guid.Empty check. When
                // both blocks apply it assigns Container again with the same values, because both
                // read the same suggested container object.
                if (_operatorTaskPickConfigurationService.ShouldDisplaySuggestedContainer(OperatorTaskRowModel.OperatorTaskGroupMultiPickTypeId))
                {
                    Container = new StorageFullModel
                    {
                        Id = apiResult.ResponseData.SuggestedPickContainer.Id,
                        Barcode = apiResult.ResponseData.SuggestedPickContainer.Barcode,
                        StorageTypeId = apiResult.ResponseData.SuggestedPickContainer.StorageTypeId
                    };
                }
            }

            // Stored before ConfigureProductControl, which reads the first sale to decide the
            // per-item scan rule.
            SalesRelatedToTask = apiResult.ResponseData.SalesRelatedToTask;

            // The cache is left unchanged when the response contains no storage.
            if (apiResult.ResponseData.Storage != null)
                StoragesCache = new List<StorageFullModel>
                {
                    new StorageFullModel
                    {
                        Id = apiResult.ResponseData.Storage.Id,
                        StorageTypeId = apiResult.ResponseData.Storage.StorageTypeId,
                        Barcode = apiResult.ResponseData.Storage.Barcode,
                        IsLocation = apiResult.ResponseData.Storage.IsLocation,
                        IsLocked = apiResult.ResponseData.Storage.IsLocked,
                        LocationBarcode = apiResult.ResponseData.Storage.LocationBarcode,
                        OwnerId = apiResult.ResponseData.Storage.OwnerId,
                        OwnerReference = apiResult.ResponseData.Storage.OwnerReference,
                        WarehouseId = apiResult.ResponseData.Storage.WarehouseId,
                        WarehouseName = apiResult.ResponseData.Storage.WarehouseName,
                        ZoneId = apiResult.ResponseData.Storage.ZoneId,
                        WarehouseShortName = apiResult.ResponseData.Storage.WarehouseShortName,
                        ZoneTypeId = apiResult.ResponseData.Storage.ZoneTypeId,
                        ZoneStorageTypeInZoneId = apiResult.ResponseData.Storage.ZoneStorageTypeInZoneId
                    }
                };

            // Maps each returned product to an autocomplete item, including its quantity and
            // whether its package lacks a barcode. GetProductFromCache and the webhooks read from
            // this cache.
            ProductsCache = new MvxObservableCollection<ProductAutocompleteItemModel>(apiResult.ResponseData.Products.Select(p => new ProductAutocompleteItemModel
            {
                Id = p.Id,
                Code = p.Code,
                Barcode = p.Barcode,
                Name = p.Name,
                DisplayName = p.DisplayName,
                Reference = p.Reference,
                ProductPackageWithoutBarcode = p.ProductPackageWithoutBarcode,
                Quantity = p.Quantity,
            }).ToList());
            // Must follow the cache and sales assignments above, since it reads both through
            // GetProductFromCache and IsPerItemProductScanRequired.
            ConfigureProductControl();
        }

        /// <summary>
        /// Connects derived state to its sources: button visibility follows form validity and
        /// Container, the forecast follows ProductsSelected and Container, and IsProductSelected
        /// follows ProductsSelected.
        /// </summary>
        public override void SetupPropertyWatchers()
        {
            WatchProperty(nameof(FormValidatorIsFormValid), HandleFinishContainerButtonsVisibility);
            WatchProperty(nameof(Container), HandleFinishContainerButtonsVisibility);

            // The only watcher registered with firstInvoke set.
            WatchProperty(nameof(ProductsSelected), SetContainerWeightForecast, firstInvoke: true);
            WatchProperty(nameof(ProductsSelected), SetIsProductSelected);
            // A change of container also needs a new forecast, since the forecast is computed per
            // container.
            WatchProperty(nameof(Container), SetContainerWeightForecast);
        }

        /// <summary>
        /// A null collection counts as no selection.
        /// </summary>
        private Task SetIsProductSelected()
        {
            IsProductSelected = ProductsSelected?.Any() ?? false;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Shown when a container is chosen and the form is not valid. For example, with a
        /// container but no product selected yet, the operator can still finish the container.
        /// </summary>
        private void HandleFinishContainerButtonsVisibility()
        {
            IsFinishContainerButtonVisible = Container != null && FormValidatorIsFormValid == false;
        }

        /// <summary>
        /// Decides whether the task's product is preselected. Auto-typing applies only when the
        /// product is in the cache. The three tenant settings are checked in order: always, when
        /// the product has no barcode, or when its package has no barcode. Any of them sets the
        /// flag.
        /// </summary>
        private void ConfigureProductControl()
        {
            var productFromCache = GetProductFromCache();
            if (productFromCache != null)
            {
                if (BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.PickSettings.PickAutoTypeProductSkuInPickForm)
                {
                    _autoTypeProductSkuInPickForm = true;
                }
                else if (BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.PickSettings.PickAutoTypeProductSkuInPickFormWhenProductHasNoBarcode
                    && string.IsNullOrWhiteSpace(productFromCache.Barcode))
                {
                    _autoTypeProductSkuInPickForm = true;
                }
                else if (BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.PickSettings.PickAutoTypeProductSkuInPickFormWhenProductHasNoBarcodeOnPackage
                    && productFromCache.ProductPackageWithoutBarcode)
                {
                    _autoTypeProductSkuInPickForm = true;
                }
            }
            // Computed before the condition below, which reads it.
            PerItemProductScanRequired = IsPerItemProductScanRequired();
            // Preselection needs a task product and either auto-typing or a repeat pick: the
            // previous task had the same product and the same source storage, and per-item
            // scanning is not required.
            if (OperatorTaskRowModel.ProductId != null && (_autoTypeProductSkuInPickForm ||
                                                           (OperatorTaskRowModel.IsPreviousProductTheSame
                                                            && OperatorTaskRowModel.IsPreviousSourceStorageTheSame
                                                            && PerItemProductScanRequired == false)))
            {
                // Preselects the product with the full task quantity, so QuantityPicked equals the
                // task quantity unless the operator changes it.
                ProductsSelected = new MvxObservableCollection<ProductSelectedExternalModel>() { new ProductSelectedExternalModel(OperatorTaskRowModel.ProductId!.Value, OperatorTaskRowModel.ProductDisplayName, OperatorTaskRowModel.Quantity) };
            }
        }

        /// <summary>
        /// The first related sale decides. A multi-pick sale uses the multi-pick algorithm setting;
        /// otherwise the settings for its sale type are used, and a null sale type id is passed
        /// when there are no sales.
        /// </summary>
        private bool IsPerItemProductScanRequired()
        {
            // These are the server-side tenant pick settings, not the mobile pick settings used
            // elsewhere in this class.
            var pickSettings = BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.PickSettings;
            var saleForPick = SalesRelatedToTask?.FirstOrDefault();
            if (saleForPick?.IsMultiPick == true)
            {
                return pickSettings.MultiPickAlgorithmSettings.PerItemProductScanRequired;
            }

            return pickSettings.GetPickSettingsBySaleTypeId(saleForPick?.SaleTypeId).PerItemProductScanRequired;
        }

        /// <summary>
        /// Builds the quantity text and, when the same product is picked from the same storage in
        /// the following tasks, adds a badge with the total count.
        /// </summary>
        private ITextFormatted BuildPickAmountText(OperatorTaskListRowModel task)
        {
            ITextFormatted pickAmountTextFull = BaseClassAggregatedService.FormattedTextFactory.Create();

            // Replaces the %quantity% placeholder and adds a trailing space before any badge.
            var pickAmountText = $"{BaseClassAggregatedService.LocalizationService.GetString("operator_task_pick_pick_amount_text").Replace("%quantity%", task.Quantity.ToString())} ";
            // Quantities above 1 are drawn in the distinct UI colour to draw attention; a quantity
            // of 1 is plain text.
            if (task.Quantity > 1)
                pickAmountTextFull = pickAmountTextFull.AddTextWithColor(pickAmountText, BaseClassAggregatedService.ColorService.GetColorByResourceId(BaseClassAggregatedService.ColorService.TextColorDistinctUiElement));
            else
                pickAmountTextFull = pickAmountTextFull.AddText(pickAmountText);

            // Adds up the quantities of the run of pick tasks that starts at the current task and
            // ends at the first task with a different product or source storage. Tasks of other
            // types are filtered out first, so they do not end the run. For example, current A@L1
            // q2, then A@L1 q3, then B@L1 q1 gives 5.
            var productsProductAmount = 0;
            var currentTaskFound = false;
            foreach (var pickTask in task.AllUserVisibleTasksFromCurrentOperatorTaskGroup.Where(t => t.OperatorTaskTypeId == OperatorTaskType.Pick))
            {
                // Tasks before the current one are ignored; if the current task is not in the
                // list, the total stays 0 and no badge is added.
                if (pickTask.Id == task.Id)
                    currentTaskFound = true;

                if (currentTaskFound)
                {
                    if (pickTask.ProductId != task.ProductId || pickTask.SourceStorageId != task.SourceStorageId)
                        break;

                    else
                        productsProductAmount += pickTask.Quantity;
                }
            }

            // The badge appears only when the run is larger than this task alone, for example
            // total 5 against quantity 2 gives " 5x " in white on orange.
            if (productsProductAmount > task.Quantity)
                pickAmountTextFull = pickAmountTextFull.AddTextWithColor($" {productsProductAmount}x ", Color.White, BaseClassAggregatedService.ColorService.GetColorByResourceId(BaseClassAggregatedService.ColorService.ControlColorOrange));

            return pickAmountTextFull;
        }

        #region Model

        /// <summary>
        /// Fills the source side, the allowed products and the destination container from the task
        /// row. The barcode-dependent auto-type checks use GetProductFromCache, so they succeed
        /// only once InitializeView has filled the cache.
        /// </summary>
        public void InitModel()
        {
            _createStocktakeIfPickedLessThanInSpecificInTask = BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.StocktakeSettings.PickCreateStocktakeIfPickedLessThanInSpecificInTask;

            bool autofillStorage = false;

            // Auto-typing the location needs a known source storage as well as the tenant setting.
            if (OperatorTaskRowModel.SourceStorageId != null && BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.PickSettings.PickAutoTypeLocationInPickForm)
            {
                _autoTypeLocationInPickForm = true;
            }

            // Unlike ConfigureProductControl, the "always" setting applies here even when the
            // product is not in the cache; the two barcode settings still need a cached entry.
            if (OperatorTaskRowModel.ProductId != null)
            {
                ProductAutocompleteItemModel productFromCache = GetProductFromCache();

                if (BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.PickSettings.PickAutoTypeProductSkuInPickForm)
                {
                    _autoTypeProductSkuInPickForm = true;
                }
                else if (BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.PickSettings.PickAutoTypeProductSkuInPickFormWhenProductHasNoBarcode
                         && productFromCache != null
                         && string.IsNullOrWhiteSpace(productFromCache.Barcode))
                {
                    _autoTypeProductSkuInPickForm = true;
                }
                else if (BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.PickSettings.PickAutoTypeProductSkuInPickFormWhenProductHasNoBarcodeOnPackage
                    && productFromCache != null
                    && productFromCache.ProductPackageWithoutBarcode)
                {
                    _autoTypeProductSkuInPickForm = true;
                }
            }

            // A new list on every call, holding only the task's own source storage when it has
            // one.
            SourceAllowedLocationsIds = new List<Guid>();
            if (OperatorTaskRowModel.SourceStorageId != null)
            {
                SourceAllowedLocationsIds.Add((Guid)OperatorTaskRowModel.SourceStorageId);
                SourceStorageIsContainer = OperatorTaskRowModel.SourceStorageStorageTypeId == StorageType.Container;

                // SourceLocationCode is set only when the source is itself a location, not a
                // container.
                if (OperatorTaskRowModel.SourceStorageStorageTypeId == StorageType.Location)
                {
                    SourceLocationCode = OperatorTaskRowModel.SourceStorageBarcode;
                }
            }

            autofillStorage = false;
            // Autofill depends only on the previous task using the same source storage. Whether
            // the next task uses it too only chooses the colour.
            if (OperatorTaskRowModel.IsNextSourceStorageTheSame)
            {
                if (OperatorTaskRowModel.IsPreviousSourceStorageTheSame)
                    autofillStorage = true;

                SourceStorageCodeColor = BaseClassAggregatedService.ColorService.GetColorByResourceId(BaseClassAggregatedService.ColorService.TextColorDistinctUiElement);
            }
            else
            {
                if (OperatorTaskRowModel.IsPreviousSourceStorageTheSame)
                    autofillStorage = true;

                SourceStorageCodeColor = Color.White;
            }

            // Either a repeat of the previous storage or the tenant's location auto-type setting
            // fills the source storage.
            if (autofillStorage || _autoTypeLocationInPickForm)
            {
                // Both the id and the type are needed to build the model; otherwise SourceStorage
                // is left as it is.
                if (OperatorTaskRowModel.SourceStorageId != null && OperatorTaskRowModel.SourceStorageStorageTypeId != null)
                {
                    // A container is matched by its own barcode; any other source uses the row's
                    // location barcode.
                    SourceStorage = SourceStorageIsContainer
                        ? new StorageFullModel { Barcode = OperatorTaskRowModel.SourceStorageBarcode, Id = OperatorTaskRowModel.SourceStorageId.Value, StorageTypeId = OperatorTaskRowModel.SourceStorageStorageTypeId.Value }
                        : new StorageFullModel { Barcode = OperatorTaskRowModel.SourceStorageLocationBarcode, Id = OperatorTaskRowModel.SourceStorageId.Value, StorageTypeId = OperatorTaskRowModel.SourceStorageStorageTypeId.Value };
                }
            }

            // One allowed product whose desired amount equals the task quantity, or an empty
            // collection when the task has no product.
            AllowedProducts = OperatorTaskRowModel.ProductId == null ? new MvxObservableCollection<AllowedProductModel>() : new MvxObservableCollection<AllowedProductModel>(
                new List<AllowedProductModel>
                {
                        new AllowedProductModel
                        {
                            ProductId = (Guid)OperatorTaskRowModel.ProductId,
                            DesiredAmount = OperatorTaskRowModel.Quantity,
                        }
                });

            // The message key depends on whether the deleted source was a container or a location.
            if (OperatorTaskRowModel.IsSourceStorageDeleted)
            {
                DeletedStorageMessage = BaseClassAggregatedService.LocalizationService.GetString(SourceStorageIsContainer ? "operator_task_pick_info_about_deleted_container" : "operator_task_pick_info_about_deleted_location");
            }

            // The destination container is auto-filled only when the row has an id and a non-blank
            // barcode and the configuration allows it for this multi-pick type.
            if (OperatorTaskRowModel.DestinationStorageId != null && _operatorTaskPickConfigurationService.ShouldAutoFillPickBasket(OperatorTaskRowModel.OperatorTaskGroupMultiPickTypeId) && !string.IsNullOrEmpty(OperatorTaskRowModel.DestinationStorageBarcode))
            {
                // Without a storage type the container is left unset.
                if (OperatorTaskRowModel.DestinationStorageStorageTypeId != null)
                {
                    Container = new StorageFullModel
                    {
                        Barcode = OperatorTaskRowModel.DestinationStorageBarcode,
                        Id = OperatorTaskRowModel.DestinationStorageId.Value,
                        StorageTypeId = OperatorTaskRowModel.DestinationStorageStorageTypeId.Value,
                    };
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns null when the cache has not been built or holds no entry for the task's product.
        /// </summary>
        private ProductAutocompleteItemModel GetProductFromCache()
        {
            return ProductsCache?.FirstOrDefault(p => p.Id == OperatorTaskRowModel.ProductId);
        }

        #endregion

        /// <summary>
        /// Called after a skip. The finished event is published first in every case. On success the
        /// next step depends on what the server created: a new pick task is started at once,
        /// otherwise a dialog is shown before the base handling.
        /// </summary>
        protected override async Task OnSuccessfullyTaskSkipped(SkipTaskResponse skipTaskResponse)
        {
            RaiseTaskFinishedEvent();

            // If the response is not a success, nothing more happens and the base handler is not
            // called.
            if (skipTaskResponse.Success)
            {
                if (skipTaskResponse.CreatedPickTaskId != null)
                {
                    // Asks the task flow to start the pick task created in place of the skipped
                    // one.
                    BaseClassAggregatedService.Messenger.Publish(new OperatorTaskInGroupHasBeenCreatedAndShouldBeStarted(this, (Guid)skipTaskResponse.CreatedPickTaskId));
                    await base.OnSuccessfullyTaskSkipped(null);
                }
                else
                {
                    // No replacement pick task: the operator must acknowledge the dialog, and the
                    // OK callback carries on the flow.
                    using (var dialog = await BaseClassAggregatedService.DialogService.CreateDialogWithTextOk("OperatorTaskAnotherTaskHasNotBeenCreatedDialog", BaseClassAggregatedService.LocalizationService.GetString("pick_another_task_has_not_been_created"),
                    async _ =>
                    {
                        // A move-basket task created by the skip is announced and started before
                        // the base handling runs.
                        if (skipTaskResponse.CreatedPickMoveBasketTaskId != null)
                        {
                            BaseClassAggregatedService.NotificationService.NotifyLong(BaseClassAggregatedService.LocalizationService.GetString("operator_task_pick_container_has_been_finished"));
                            BaseClassAggregatedService.Messenger.Publish(new OperatorTaskInGroupHasBeenCreatedAndShouldBeStarted(this, (Guid)skipTaskResponse.CreatedPickMoveBasketTaskId));
                        }

                        await base.OnSuccessfullyTaskSkipped(null);
                    }))
                    {
                        // Show returns a task whose result is another task; the second await waits
                        // for the dialog callback to finish as well.
                        await await dialog.Show();
                    }
                }
            }
        }
        /// <summary>
        /// Published as the base completion message type. Container values may be null when no
        /// container was chosen; the source barcode, product and the row's Index are included too.
        /// </summary>
        protected override void RaiseTaskFinishedEvent()
        {
            BaseClassAggregatedService.Messenger.Publish<OperatorTaskHasBeenCompleted>(new OperatorTaskPickHasBeenCompleted(this, Container?.Barcode, Container?.Id, Container?.StorageTypeId, OperatorTaskRowModel.OperatorTaskGroupId, OperatorTaskRowModel.SourceZoneId, SourceStorage?.Barcode, OperatorTaskRowModel.ProductId, OperatorTaskRowModel.Index));
        }

        /// <summary>
        /// A deleted source storage needs a skip reason from the server, requested with the fixed
        /// code passed here, instead of the normal skip flow.
        /// </summary>
        protected override async Task SkipHandlerInternal()
        {
            if (OperatorTaskRowModel.IsSourceStorageDeleted)
            {
                var getSkipReasonsResult = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new GetPickTaskSkipReasonsRequest("330"));
                // A failed request or a missing reason reports the error and cancels the skip.
                if (!getSkipReasonsResult.Success || getSkipReasonsResult.ResponseData?.SkipReason == null)
                {
                    BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(getSkipReasonsResult.ErrorCode);
                    return;
                }
                await SkipWithReason(getSkipReasonsResult.ResponseData.SkipReason.Id);
            }
            else
            {
                await base.SkipHandlerInternal();
            }
        }

        /// <summary>
        /// Completes the pick. Order: the split rule is checked, a deleted source storage stops the
        /// pick without a message, and a smaller quantity than the task's needs confirmation before
        /// the request is sent.
        /// </summary>
        private async Task PickHandler()
        {
            if (ValidateIfTaskCanBePickedPartially() == false)
            {
                return;
            }

            if (OperatorTaskRowModel.IsSourceStorageDeleted)
            {
                return;
            }

            // A null quantity makes this lifted comparison false, so only a known smaller quantity
            // asks the question. For example, 3 scanned for a task of 5 asks; 5 sends directly.
            if (GetScannedProduct()?.Quantity < OperatorTaskRowModel.Quantity)
            {
                // The dialog is created and shown on the UI thread.
                await BaseClassAggregatedService.MainThreadSafeDispatcher.RunOnUIThreadAsync(async () =>
                {
                    using (var dialog = await BaseClassAggregatedService.DialogService.CreateDialogWithTextYesNo("OperatorTaskPickLowerAmountThanSpecifiedDialog", BaseClassAggregatedService.LocalizationService.GetString("operator_task_pick_pick_lower_amount_than_specified_in_task_question"),
                    async _ =>
                    {
                        await SendCompletePickTaskRequest();
                    },
                    _ =>
                    {
                        // Answering no sends nothing and only tells the operator the operation was
                        // cancelled.
                        BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("global_operation_canceled"));

                        return Task.CompletedTask;
                    }))
                    {
                        await await dialog.Show();
                    }
                });
            }
            else
            {
                await SendCompletePickTaskRequest();
            }
        }

        /// <summary>
        /// Completes without finishing the container and leaves the result to the base class's
        /// completion handling.
        /// </summary>
        private async Task SendCompletePickTaskRequest()
        {
            HttpResult<bool?> completePickResult = await CompletePick(false);
            await HandleTaskCompleteResponse(completePickResult);
        }

        /// <summary>
        /// Builds and sends the completion request, then handles the side effects. On success it
        /// calls the webhooks, starts any move-basket task and may wait for the operator to
        /// acknowledge that no next task was created. The outcome is returned as a bool result with
        /// the server's error data.
        /// </summary>
        private async Task<HttpResult<bool?>> CompletePick(bool finishContainerEvenIfThereAreStillNotCompletedPickTasksLeft)
        {
            // Set before the request so that OnBackPressed no longer sends a leave request while
            // the task is being confirmed; this method does not reset it.
            TaskIsBeingConfirmed = true;

            // The product id comes from the selected entry matching the task's product. The picked
            // quantity falls back to 0 when nothing is scanned. The suggested sequence is sent
            // only for a container not yet created.
            CompleteTaskPickCreateMoveBasketIfNeededAndReturnTasksFromGroup request = new CompleteTaskPickCreateMoveBasketIfNeededAndReturnTasksFromGroup
            {
                UserId = BaseClassAggregatedService.GlobalStateService.UserData.Id,
                SourceStorageId = SourceStorage.Id,
                TaskSourceZoneId = OperatorTaskRowModel.SourceZoneId,
                ContainerId = Container.Id,
                OperatorTaskId = OperatorTaskRowModel.Id,
                OperatorTaskGroupId = OperatorTaskRowModel.OperatorTaskGroupId,
                ProductId = ProductsSelected.First(p => p.Id == OperatorTaskRowModel.ProductId).Id,
                ProductMeasurementUnitId = OperatorTaskRowModel.ProductMeasurementUnitId!.Value,
                QuantityPicked = GetScannedProduct()?.Quantity ?? 0,
                TaskQuantity = OperatorTaskRowModel.Quantity,
                FinishContainerEvenIfThereAreStillNotCompletedPickTasksLeft = finishContainerEvenIfThereAreStillNotCompletedPickTasksLeft,
                IsLastPickTaskFromGroupForUser = OperatorTaskRowModel.IsLastPickTaskFromGroupForUser,
                IsLastTaskFromGroup = OperatorTaskRowModel.IsLastTaskFromGroup,
                IsLastTaskFromGroupForUser = OperatorTaskRowModel.IsLastTaskFromGroupForUser,
                SuggestedContainerSequenceForCurrentUser = SuggestedContainerModel?.IsExistingPickContainer == true ? null : SuggestedContainerModel?.Sequence
            };

            // A stocktake is requested only for a short pick when the tenant enables it and the
            // container is not being finished early.
            if (request.QuantityPicked < OperatorTaskRowModel.Quantity && CreateStocktakeIfPickedLessThanInSpecificInTask && !finishContainerEvenIfThereAreStillNotCompletedPickTasksLeft)
            {
                var stocktakeCreationTime = DateTime.UtcNow;
                request.CreateStoctake = true;
                request.StocktakeCreationTime = stocktakeCreationTime;
                // Fills the comment placeholders. For example, user "jdoe", sales "S1" and "S2"
                // and 3 picked give "jdoe", "S1;S2" and "3"; a null sale list gives an empty
                // string.
                request.StoctakeComment = BaseClassAggregatedService.LocalizationService.GetString("stocktake_comment_during_picking")
                    .Replace("%user%", BaseClassAggregatedService.GlobalStateService.UserData?.UserName)
                    .Replace("%saleNo%", string.Join(";", OperatorTaskRowModel.SaleNumbers ?? Enumerable.Empty<string>()))
                    .Replace("%taskDescription%", OperatorTaskRowModel.Description)
                    .Replace("%pickedQuantity%", request.QuantityPicked.ToString());
            }

            var completePickResult = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(request);
            if (completePickResult.Success)
            {
                // Webhooks run before the follow-up events are published and awaited here, so a
                // slow webhook delays them; failures are only logged.
                await CallWebhookIfApplicable(completePickResult);
                // Starts the move-basket task that the server created when the container was
                // completed.
                if (completePickResult.ResponseData.CreatePickMoveBasketOperatorTaskId != null)
                {
                    BaseClassAggregatedService.Messenger.Publish(new OperatorTaskInGroupHasBeenCreatedAndShouldBeStarted(this, (Guid)completePickResult.ResponseData.CreatePickMoveBasketOperatorTaskId));
                }

                // A short pick for which the server created no further pick task makes the
                // operator acknowledge a dialog before continuing.
                if (request.QuantityPicked < OperatorTaskRowModel.Quantity && completePickResult.ResponseData.NextPickTaskCreated == false)
                {
                    // The token is cancelled by the dialog's OK callback, which ends the wait
                    // below.
                    CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                    var cancellationToken = cancellationTokenSource.Token;
                    var dialog = await BaseClassAggregatedService.DialogService.CreateDialogWithTextOk("OperatorTaskPickAnotherTaskHasNotBeenCreatedDialog", BaseClassAggregatedService.LocalizationService.GetString("pick_another_task_has_not_been_created"), _ =>
                    {
                        cancellationTokenSource.Cancel(false);
                        return Task.CompletedTask;
                    });
                    using (dialog)
                    {
                        await await dialog.Show();
                    }

                    try
                    {
                        // Waits until the operator presses OK or 100000 ms (100 s) pass, whichever
                        // comes first. The cancellation exception is caught and ignored because it
                        // is the normal way this wait ends.
                        await Task.Delay(100000, cancellationToken);
                    }
                    catch (TaskCanceledException)
                    {
                    }
                }

                // The container-finished notification comes after any dialog above.
                if (completePickResult.ResponseData?.CreatePickMoveBasketOperatorTaskId != null)
                {
                    BaseClassAggregatedService.NotificationService.NotifyLong(BaseClassAggregatedService.LocalizationService.GetString("operator_task_pick_container_has_been_finished"));
                }
            }

            // Copies the error data. ResponseData simply repeats Success, so callers test
            // ResponseData == true.
            return new HttpResult<bool?>
            {
                Success = completePickResult.Success,
                ErrorCode = completePickResult.ErrorCode,
                ErrorDataDictionary = completePickResult.ErrorDataDictionary,
                ErrorMessage = completePickResult.ErrorMessage,
                ResponseData = completePickResult.Success
            };
        }

        /// <summary>
        /// Sends one POST per affected sale to each configured webhook whose sale import source
        /// matches. Errors are logged and never thrown, so a failing webhook does not stop the
        /// others or the pick flow.
        /// </summary>
        private async Task CallWebhookIfApplicable(HttpResult<CompleteTaskPickProductAndCreatePickMoveBasketIfNeededResponse> completePickResult)
        {
            // No configured list, or an empty one, means nothing is sent.
            var webhooks = BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.TemporaryFeatures?.CompletePickTaskWebhooks;
            if (webhooks == null || webhooks.Count == 0)
            {
                return;
            }

            // Computed lazily, once, for the first matching configuration. It stays null when no
            // server zone matches the user's control zone, and then the lookup is repeated for the
            // next configuration.
            string controlZoneName = null;
            foreach (var webhookConfig in webhooks)
            {
                // Entries without a URL are ignored.
                if (string.IsNullOrEmpty(webhookConfig?.WebhookUrl))
                {
                    continue;
                }

                // Only sales whose import source reference and type both equal the configuration's
                // values are sent to this URL.
                var salesInTaskForConfig = completePickResult.ResponseData.AffectedSales
                    .Where(s => 
                        s.SaleImportSourceReference == webhookConfig.SaleImportSourceReference 
                        && s.SaleImportSourceType == webhookConfig.SaleImportSourceType)
                    .ToList();

                if (salesInTaskForConfig.Count == 0)
                {
                    continue;
                }
                
                if (controlZoneName == null)
                {
                    controlZoneName = BaseClassAggregatedService.GlobalStateService.ServerSideZones.FirstOrDefault(z => z.Id == BaseClassAggregatedService.GlobalStateService.CurrentUserControlZoneSettings.ControlZoneId)?.Name;
                }

                // Client errors are marked as handled and logged as warnings, so they are not
                // passed on to the general error handling.
                var httpClient = _httpClientServiceFactory.GetClient(webhookConfig.WebhookUrl,
                    onErrorCallback: result =>
                    {
                        result.ClientIsErrorHandled = true;
                        _loggerService.CreateEvent($"Pick Webhook error: {result.ErrorMessage}").AddException(result.ClientErrorException).LogWarning();
                    });

                foreach (var sale in salesInTaskForConfig)
                {
                    try
                    {
                        var request = HttpClientRequest.Create();
                        request.SetMethodPost();
                        // The payload holds the sale reference, the cached product code (null when
                        // not cached), the quantity the sale increased by and the control zone
                        // name.
                        request.AddJsonBody(new PickWebhookRequestDataModel
                        {
                            OrderId = sale.SaleReference,
                            SKU = GetProductFromCache()?.Code,
                            Quantity = sale.QuantityIncreased,
                            PrinterId = controlZoneName
                        });
                        var result = await httpClient.Execute<object>(request);
                        // A non-success result is logged with its status code and URL; the loop
                        // continues.
                        if (!result.Success)
                        {
                            BaseClassAggregatedService.LoggerService
                                .CreateEvent($"Webhook failed while picking: {(int)result.StatusCode} - {result.ErrorMessage}. Url: {webhookConfig.WebhookUrl}")
                                .LogError();
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception is logged with the URL, and the remaining sales are still
                        // sent.
                        BaseClassAggregatedService.LoggerService
                            .CreateEvent($"Exception in webhook while picking: {ex.Message}. Url: {webhookConfig.WebhookUrl}")
                            .AddException(ex)
                            .LogError();
                    }
                }
            }
        }

        private void ShowProductCantBeSplitValidationErrorMessage()
        {
            BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("operator_task_pick_pick_product_amount_cant_be_split"));
        }

        /// <summary>
        /// Splitting is refused only when a measurement unit is known and does not allow it; a task
        /// without a unit can always be picked partially.
        /// </summary>
        private bool ProductCanBePickedPartially()
        {
            if (OperatorTaskRowModel.ProductMeasurementUnitId.HasValue)
            {
                if (MeasurementUnit.CanSplitProduct(OperatorTaskRowModel.ProductMeasurementUnitId.Value) == false)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Asks the server how heavy the container will be after this pick. Missing input or a
        /// failed request clears the forecast.
        /// </summary>
        private async Task SetContainerWeightForecast()
        {
            var containerId = Container;
            var productQuantity = GetScannedProduct()?.Quantity ?? 0;
            
            // A forecast needs a selected product, a container and a quantity above 0.
            var hasRequiredDataForForecast = ProductsSelected?.Any() == true && containerId != null && productQuantity > 0;

            if (hasRequiredDataForForecast == false)
            {
                ResetWeightForecastProperties();
                return;
            }
            
            // Sends the container id, the selected task product and the scanned quantity.
            var apiResult = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new GetContainerWeightForecastRequest(containerId.Id, ProductsSelected.First(p => p.Id == OperatorTaskRowModel.ProductId).Id, productQuantity));
            if (apiResult.Success && apiResult.ResponseData != null)
            {
                var containerWeightForecast = apiResult.ResponseData;

                // With a positive limit the text shows forecast/limit, for example "12/10 kg" with
                // overload true; equal values such as 10/10 are not an overload.
                if (containerWeightForecast.WeightLimit > 0)
                {
                    ContainerWillBeOverloaded = containerWeightForecast.WeightForecast > containerWeightForecast.WeightLimit;
                    ContainerWeightForecast = $"{BaseClassAggregatedService.LocalizationService.GetString("global_weight_forecast")} {containerWeightForecast.WeightForecast}/{containerWeightForecast.WeightLimit} {containerWeightForecast.UnitSymbol}";
                }
                else
                {
                    // Without a limit, only the forecast is shown and the container is never
                    // marked as overloaded.
                    ContainerWillBeOverloaded = false;
                    ContainerWeightForecast = $"{BaseClassAggregatedService.LocalizationService.GetString("global_weight_forecast")} {containerWeightForecast.WeightForecast} {containerWeightForecast.UnitSymbol}";
                }
            }
            else
            {
                ResetWeightForecastProperties();
            }
        }

        /// <summary>
        /// Clears the forecast text and the overload flag together.
        /// </summary>
        private void ResetWeightForecastProperties()
        {
            ContainerWeightForecast = null;
            ContainerWillBeOverloaded = false;
        }

        /// <summary>
        /// Finishes the chosen container without picking. The view closes only when the server
        /// created a move-basket task. A failure, or a success without that task id, passes
        /// ErrorCode to error processing.
        /// </summary>
        private async Task FinishContainer()
        {
            var finishPickingContainerAndLeaveOperatorTaskPickBatchResult = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new FinishPickingContainerAndLeaveOperatorTaskPickBatchRequest(OperatorTaskRowModel.Id, OperatorTaskRowModel.OperatorTaskGroupId, Container.Id, OperatorTaskRowModel.SourceZoneId));
            if (finishPickingContainerAndLeaveOperatorTaskPickBatchResult.Success)
            {
                if (finishPickingContainerAndLeaveOperatorTaskPickBatchResult.ResponseData.PickMoveBasketOperatorTaskId != null)
                {
                    BaseClassAggregatedService.NotificationService.NotifyLong(BaseClassAggregatedService.LocalizationService.GetString("operator_task_pick_container_has_been_finished"));
                    // Starts the move-basket task before this view closes.
                    BaseClassAggregatedService.Messenger.Publish(new OperatorTaskInGroupHasBeenCreatedAndShouldBeStarted(this, (Guid)finishPickingContainerAndLeaveOperatorTaskPickBatchResult.ResponseData.PickMoveBasketOperatorTaskId));
                    await Close();
                    return;
                }
            }

            BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(finishPickingContainerAndLeaveOperatorTaskPickBatchResult.ErrorCode);
        }

        /// <summary>
        /// Picks and finishes the container after the split check and a yes/no confirmation. A
        /// smaller quantity needs a second confirmation. Both paths call CompletePick(true), so no
        /// stocktake is requested, and close the view on success.
        /// </summary>
        private async Task PickAndFinishContainerHandler()
        {
            if (ValidateIfTaskCanBePickedPartially() == false)
            {
                return;
            }

            using var dialog = await BaseClassAggregatedService.DialogService.CreateDialogWithTextYesNo("OperatorTaskPickFinishContainerDialog", BaseClassAggregatedService.LocalizationService.GetString("operator_task_pick_finish_container_question"),
            async (dialogModel) =>
            {
                if (GetScannedProduct()?.Quantity < OperatorTaskRowModel.Quantity)
                {
                    using var dialog = await BaseClassAggregatedService.DialogService.CreateDialogWithTextYesNo("OperatorTaskPickLowerAmountThanSpecifiedDialog", BaseClassAggregatedService.LocalizationService.GetString("operator_task_pick_pick_lower_amount_than_specified_in_task_question"),
                    async (dialogModel) =>
                    {
                        // On failure the confirmation flag is reset so that leaving the task sends
                        // the leave request again, and the error is reported.
                        HttpResult<bool?> completePickResult = await CompletePick(true);
                        if (completePickResult.ResponseData == true)
                        {
                            await Close();
                        }
                        else
                        {
                            TaskIsBeingConfirmed = false;
                            BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(completePickResult.ErrorCode);
                        }
                    },
                    dialogModel =>
                    {
                        BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("global_operation_canceled"));
                        return Task.CompletedTask;
                    });
                    await await dialog.Show();
                }
                else
                {
                    HttpResult<bool?> completePickResult = await CompletePick(true);
                    if (completePickResult.ResponseData == true)
                    {
                        await Close();
                    }
                    else
                    {
                        TaskIsBeingConfirmed = false;
                        BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(completePickResult.ErrorCode);
                    }

                }
            },
            dialogModel =>
            {
                // Answering no to the container question sends nothing.
                BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("global_operation_canceled"));
                return Task.CompletedTask;
            });
            await await dialog.Show();
        }

        /// <summary>
        /// Leaves the task on the server unless it is being confirmed, then runs the platform back
        /// action. If the request throws, the exception is logged and the back action does not run.
        /// </summary>
        public async override Task OnBackPressed(Action activityImplementation)
        {
            try
            {
                // The leave request's result is not checked; only an exception stops the back
                // action.
                if (TaskIsBeingConfirmed == false)
                    await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new LeaveOperatorTaskPickRequest(OperatorTaskRowModel.Id));

                activityImplementation();
            }
            catch (Exception ex)
            {
                BaseClassAggregatedService.LoggerService.CreateEvent($"On Back pressed exception").AddException(ex).LogError();
            }
        }

        /// <summary>
        /// Looks up a destination storage by the scanned codes, in the context of the task group,
        /// its multi-pick type and the related sales. Returns null when the request fails or
        /// returns no data.
        /// </summary>
        public async Task<StorageFullModel> CustomStorageGet(string storageCode, string locationCode)
        {
            PickDestinationStorageFullModel pickDestStorage = null;
            var getPickDestStorageResult = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new GetPickDestinationStorageRequest(OperatorTaskRowModel.OperatorTaskGroupId, OperatorTaskRowModel.OperatorTaskGroupMultiPickTypeId, SalesRelatedToTask?.Select(s => s.Id).ToList(), storageCode, locationCode));
            if (getPickDestStorageResult.Success && getPickDestStorageResult.ResponseData != null)
            {
                var pickDestination = getPickDestStorageResult.ResponseData;
                // The NotInReceiveZone and StorageIsNotEmpty flags are carried over for
                // CustomStorageValidation. IsLocation is always false here.
                pickDestStorage = new PickDestinationStorageFullModel
                {
                    Barcode = pickDestination.Barcode,
                    StorageTypeId = pickDestination.StorageTypeId,
                    Id = pickDestination.Id,
                    IsLocation = false,
                    IsLocked = pickDestination.IsLocked,
                    LocationBarcode = pickDestination.LocationBarcode,
                    OwnerId = pickDestination.OwnerId,
                    OwnerReference = pickDestination.OwnerReference,
                    WarehouseId = pickDestination.WarehouseId,
                    WarehouseName = pickDestination.WarehouseName,
                    ZoneId = pickDestination.ZoneId,
                    WarehouseShortName = pickDestination.WarehouseShortName,
                    ZoneTypeId = pickDestination.ZoneTypeId,
                    NotInReceiveZone = pickDestination.NotInReceiveZone,
                    ZoneStorageTypeInZoneId = pickDestination.ZoneStorageTypeInZoneId,
                    StorageIsNotEmpty = pickDestination.StorageIsNotEmpty
                };
            }

            return pickDestStorage;
        }

        /// <summary>
        /// Rejects destination storages found by CustomStorageGet that are outside the receive zone
        /// or not empty, by returning a null storage with a message. Any other storage passes
        /// unchanged with a null error.
        /// </summary>
        public Task<(StorageFullModel, string)> CustomStorageValidation(StorageFullModel storage)
        {
            string validationError = null;

            if (storage is PickDestinationStorageFullModel inputtedStorageInfo)
            {
                if (inputtedStorageInfo.NotInReceiveZone)
                {
                    storage = null;
                    validationError = BaseClassAggregatedService.LocalizationService.GetString("storage_input_error_pick_destination_storage_not_in_receive_zone");
                }

                // Checked after the receive-zone rule, so when both apply the not-empty message is
                // the one returned.
                if (inputtedStorageInfo.StorageIsNotEmpty)
                {
                    storage = null;
                    validationError = BaseClassAggregatedService.LocalizationService.GetString("storage_input_error_pick_destination_storage_is_not_empty");
                }
            }

            return Task.FromResult((storage, validationError));
        }

        /// <summary>
        /// The selected entry for the task's product, or null when there is none or
        /// ProductsSelected is null.
        /// </summary>
        public ProductSelectedExternalModel GetScannedProduct()
        {
            return ProductsSelected?.FirstOrDefault(p => p.Id == OperatorTaskRowModel.ProductId);
        }

        /// <summary>
        /// Blocks the pick when the unit cannot be split and the scanned quantity differs from the
        /// task quantity. For example, a task of 4 with 3 scanned is refused. A missing scanned
        /// product also differs, because null != 4, so it is refused too.
        /// </summary>
        private bool ValidateIfTaskCanBePickedPartially()
        {
            if (ProductCanBePickedPartially() == false && GetScannedProduct()?.Quantity != OperatorTaskRowModel.Quantity)
            {
                ShowProductCantBeSplitValidationErrorMessage();
                return false;
            }

            return true;
        }
    }
}
