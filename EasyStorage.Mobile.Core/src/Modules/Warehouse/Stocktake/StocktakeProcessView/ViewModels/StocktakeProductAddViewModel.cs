/*
 * Lets an operator record counted products for one storage location or container, as a child of
 * the stocktake process view model whose StocktakeProcessModel carries the storage, stocktake,
 * owner and operator task ids. Initialization copies the owner id and registers two watchers: one
 * follows the parent's automatic-submit flag and resets Quantity, the other marks whether a
 * product is chosen and prefills its already counted quantity. Save creates the stocktake on the
 * server when none exists yet, then posts the product count; SaveAndClose finishes the stocktake,
 * asking for confirmation when requested products are still unhandled. The empty-storage and
 * missing-container actions send their own requests, and outcomes reach other view models through
 * messenger messages and the result passed to Close.
 */
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Common.Modules.OperatorTask;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Command;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.Navigation;
using EasyStorage.Mobile.Core.Models.Messenger.Control;
using EasyStorage.Mobile.Core.Models.Messenger.OperatorTasks.TaskCompleted;
using EasyStorage.Mobile.Core.Models.Messenger.StocktakeProducts;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.Models;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Stocktake.StocktakeProcessView;
using MvvmCross;
using MvvmCross.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.ViewModels
{
    public class StocktakeProductAddViewModel : ChildBaseViewModel<StocktakeProcessViewModel, StocktakeProductDetailsModel, StocktakeProcessResultModel>
    {
        /// <summary>
        /// Set in ConfigureSubscriptionsObsoleteInFuture and released in DisposeSubscriptions; it
        /// stays null until the subscription is made.
        /// </summary>
        private MvvmCross.Plugin.Messenger.MvxSubscriptionToken _goToProductFormSubscriptionToken = null;
        private MvxObservableCollection<ProductAutocompleteItemModel> _productSearchItems = new MvxObservableCollection<ProductAutocompleteItemModel>();
        private string _productText = null;
        private ProductAutocompleteItemModel _product = null;
        private string _currentProductSearchItemText = null;
        private ICommand _save;
        private ICommand _cancel;
        private ICommand _saveAndClose;
        /// <summary>
        /// Null means no quantity entered; SaveHandler refuses to send a product while this has no
        /// value.
        /// </summary>
        private int? _quantity = null;
        private Guid _ownerId = Guid.Empty;
        /// <summary>
        /// Three states: null shows neither valid nor invalid, and true or false is set by the
        /// Product watcher; it is reset to null after a successful save.
        /// </summary>
        private bool? _productCodeValid = null;
        private MvvmCross.Commands.IMvxAsyncCommand _emptyStorage = null;
        private MvvmCross.Commands.IMvxAsyncCommand _missingContainer = null;

        public StocktakeProductAddViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
        {
        }

        /// <summary>
        /// Reads OwnerId from the parent's StocktakeProcessModel, so the parent must hold that
        /// model before this runs; the watchers are registered only after Quantity and OwnerId have
        /// their starting values.
        /// </summary>
        public override Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
        {
            Quantity = null;
            OwnerId = ParentViewModel.StocktakeProcessModel.OwnerId;

            WatchAutomaticallySubmitForm();
            WatchProduct();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Each change of Product sets ProductCodeValid to whether a product is chosen. In manual
        /// mode, if the product is already in the parent's list, its recorded quantity is copied
        /// into Quantity; for example a product already counted as 5 shows 5, and saving in
        /// SetQuantity mode then replaces that count.
        /// </summary>
        private void WatchProduct()
        {
            WatchProperty(nameof(Product),
                () =>
                {
                    ProductCodeValid = Product != null;

                    if (Product != null)
                    {
                        // A null StocktakeProductList makes stocktakeProduct null, so no quantity
                        // is prefilled.
                        var stocktakeProduct = ParentViewModel.StocktakeProductList?.FirstOrDefault(p => p.ProductId == Product.Id);

                        if (!ParentViewModel.AutomaticallySubmitForm && stocktakeProduct != null)
                        {
                            Quantity = stocktakeProduct.Quantity;
                        }
                    }
                });
        }

        /// <summary>
        /// Keeps the form validator's automatic submission in step with the parent flag. Automatic
        /// mode saves with AddToCurrentQuantity, so Quantity defaults to 1 per scan; manual mode
        /// clears it so the operator types the full count.
        /// </summary>
        private void WatchAutomaticallySubmitForm()
        {
            WatchProperty(ParentViewModel, nameof(ParentViewModel.AutomaticallySubmitForm),
                () =>
                {
                    FormValidatorAutomaticFormSubmission = ParentViewModel.AutomaticallySubmitForm;

                    if (ParentViewModel.AutomaticallySubmitForm)
                    {
                        Quantity = 1;
                    }
                    else
                    {
                        Quantity = null;
                    }
                });
        }

        /// <summary>
        /// The result model is sent with its properties left at their defaults, so IsTaskCompleted
        /// is not set here.
        /// </summary>
        private async Task CancelHandler()
        {
            await Close(new StocktakeProcessResultModel());
        }

        /// <summary>
        /// First fetches the products currently on the storage so they can be listed in a yes/no
        /// dialog; if that call fails the error is reported and no dialog appears. Only the yes
        /// action sends the empty-storage request, and the view stays open afterwards.
        /// </summary>
        public async Task EmptyStorageHandler()
        {
            var apiData = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(
                new GetProductsOnStorageRequest(ParentViewModel.StocktakeProcessModel.StorageId));

            if (!apiData.Success)
            {
                BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(apiData.ErrorCode);
                return;
            }

            var dialogDescriptionText = string.Empty;
            // Each product becomes one line of "quantity x code" with the code cut to 20
            // characters, such as "3 x ABC-1"; the lines are joined with newlines in place of
            // %Products%.
            dialogDescriptionText += BaseClassAggregatedService.LocalizationService.GetString("stocktake_empty_location_product_info")
                .Replace("%Products%", string.Join("\n", apiData.ResponseData.Products.Select(p => p.Quantity.ToString() + " x " + p.Code.TruncateIfLonger(20, false)).ToList()));

            using (var dialog = await BaseClassAggregatedService.DialogService.CreateDialogWithTextYesNo("StocktakeMakeLocationEmptyDialog",
                text: BaseClassAggregatedService.LocalizationService.GetString("stocktake_empty_location_info")
                    .Replace("%Description%", dialogDescriptionText),
                actionYes: async _ =>
                {
                    var apiResult = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(
                        new EmptyStorageStocktakeRequest(ParentViewModel.StocktakeProcessModel.StorageId, ParentViewModel.StocktakeProcessModel.StocktakeId));

                    if (apiResult.Success)
                    {
                        // A stocktake bound to a non-empty operator task is reported as completed;
                        // otherwise the stocktake id created by the server is adopted and the
                        // product list is asked to refresh.
                        if (ParentViewModel.StocktakeProcessModel.OperatorTaskId.HasValue && ParentViewModel.StocktakeProcessModel.OperatorTaskId.Value != Guid.Empty)
                        {
                            BaseClassAggregatedService.Messenger.Publish(new OperatorTaskHasBeenCompleted(this, EasyStorage.Common.Modules.OperatorTask.OperatorTask.OperatorTaskType.StocktakeTask));
                        }
                        else
                        {
                            ParentViewModel.StocktakeProcessModel.StocktakeId = apiResult.ResponseData.CreatedStocktakeId;
                            BaseClassAggregatedService.Messenger.Publish(new RefreshStocktakeProductListRequest(this));
                        }
                    }
                },
                actionNo: _ =>
                {
                    BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("global_operation_canceled"));
                    return Task.CompletedTask;
                }))
            {
                // Show yields a nested task, and both levels are awaited before the dialog is
                // disposed.
                await await dialog.Show();
            }
        }

        /// <summary>
        /// Sends the request without a confirmation dialog; on success it reports task completion
        /// when an operator task is attached and closes with IsTaskCompleted set. A failed request
        /// shows nothing here and leaves the view open.
        /// </summary>
        public async Task MissingContainerHandler()
        {
            var apiResult = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(
                new MissingContainerStocktakeRequest(ParentViewModel.StocktakeProcessModel.StorageId, ParentViewModel.StocktakeProcessModel.StocktakeId));

            if (apiResult.Success)
            {
                if (ParentViewModel.StocktakeProcessModel.OperatorTaskId.HasValue && ParentViewModel.StocktakeProcessModel.OperatorTaskId.Value != Guid.Empty)
                {
                    BaseClassAggregatedService.Messenger.Publish(new OperatorTaskHasBeenCompleted(this, EasyStorage.Common.Modules.OperatorTask.OperatorTask.OperatorTaskType.StocktakeTask));
                }

                await Close(new StocktakeProcessResultModel
                {
                    IsTaskCompleted = true
                });
            }
        }

        /// <summary>
        /// Checks product first, then quantity, each failure giving its own notification; only with
        /// both present does it reach the server.
        /// </summary>
        public async Task SaveHandler()
        {
            BaseClassAggregatedService.KeyboardService.HideKeyboard();

            if (Product != null)
            {
                // The quantity is read once into a local so the value sent and the value published
                // in StocktakeProductAdded are the same even if Quantity changes during the
                // awaits.
                var quantity = Quantity;

                if (quantity.HasValue)
                {
                    // The first save of a new stocktake creates it. If creation fails,
                    // CreateStocktake has already reported the error and returns null, so the
                    // check below skips the product request.
                    if (ParentViewModel.StocktakeProcessModel.StocktakeId == null)
                    {
                        ParentViewModel.StocktakeProcessModel.StocktakeId = await CreateStocktake();
                    }

                    if (ParentViewModel.StocktakeProcessModel.StocktakeId != null)
                    {
                        // The parent's automatic flag picks the mode: automatic adds the entered
                        // quantity to the current count, manual sets the count to it.
                        var apiResult = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(
                            new HandleProductRequest(ParentViewModel.StocktakeProcessModel.StocktakeId.Value, Product.Id, quantity.Value,
                                ParentViewModel.AutomaticallySubmitForm
                                    ? StocktakeProductQuantityMode.AddToCurrentQuantity
                                    : StocktakeProductQuantityMode.SetQuantity));

                        // Both the transport result and the response's own Success flag must be
                        // true; anything else plays the danger sound and shows the generic error.
                        if (apiResult.Success && apiResult.ResponseData.Success)
                        {
                            BaseClassAggregatedService.AudioService.PlaySuccessAlarmShort();
                            BaseClassAggregatedService.Messenger.Publish(new StocktakeProductAdded(this, true, Product.Id, quantity.Value));
                            BaseClassAggregatedService.Messenger.Publish(new RefreshStocktakeProductListRequest(this));

                            // Clears the product fields for the next entry. Setting Product to
                            // null makes the watcher set ProductCodeValid to false, so the line
                            // after it must come last to return the field to its neutral null
                            // state.
                            ProductText = null;
                            Product = null;
                            ProductCodeValid = null;

                            // In automatic mode Quantity is kept, so it stays 1 for the next scan.
                            if (!ParentViewModel.AutomaticallySubmitForm)
                            {
                                Quantity = null;
                            }
                        }
                        else
                        {
                            BaseClassAggregatedService.AudioService.PlayDangerAlarmShort();
                            BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("global_unknown_error"));
                        }
                    }
                }
                else
                {
                    BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("stocktake_invalid_quantity"));
                }
            }
            else
            {
                BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("stocktake_invalid_product"));
            }
        }

        public override void ConfigureSubscriptionsObsoleteInFuture(bool isAlreadyInitialized)
        {
            // Incoming GoToProductFormViewModelAndSetProduct messages choose the product on this
            // form.
            _goToProductFormSubscriptionToken = BaseClassAggregatedService.Messenger.Subscribe<GoToProductFormViewModelAndSetProduct>(e => GoToProductEditFormHandler(e));
        }

        public override void DisposeSubscriptions()
        {
            _goToProductFormSubscriptionToken.DisposeIfNotNull();
        }

        /// <summary>
        /// The lock is static, so handlers of every instance of this view model run one at a time.
        /// </summary>
        private static readonly object GoToProductFormLock = new();
        private void GoToProductEditFormHandler(GoToProductFormViewModelAndSetProduct e)
        {
            lock (GoToProductFormLock)
            {
                // A message carrying a product item sets Product directly, which runs the Product
                // watcher, and in manual mode takes the quantity from the message item. Otherwise
                // only the product code text is placed in ProductText.
                if (e.SetProductWithoutServerValidation)
                {
                    var product = e.GetProductItemWithoutServerValidation();
                    Product = product;

                    if (!ParentViewModel.AutomaticallySubmitForm && product != null)
                    {
                        Quantity = product.Quantity;
                    }
                }
                else
                {
                    ProductText = e.ProductCode;
                }
            }
        }

        /// <summary>
        /// Publishes StocktakeProductAdded and closes only when finishing succeeds. Unknown and
        /// Failure show the generic error; the remaining result, CancelledByUser, shows the
        /// cancellation notice and the view stays open.
        /// </summary>
        private async Task SaveAndCloseHandler()
        {
            BaseClassAggregatedService.KeyboardService.HideKeyboard();

            var operationResult = await FinishStocktake();

            if (operationResult == FinishStocktakeResult.Success)
            {
                // Uses the StocktakeProductAdded form without a product id or quantity, with false
                // as its flag, unlike the per-product message in SaveHandler.
                BaseClassAggregatedService.Messenger.Publish(new StocktakeProductAdded(this, false));

                if (ParentViewModel.StocktakeProcessModel.OperatorTaskId.HasValue && ParentViewModel.StocktakeProcessModel.OperatorTaskId.Value != Guid.Empty)
                {
                    BaseClassAggregatedService.Messenger.Publish(new OperatorTaskHasBeenCompleted(this, EasyStorage.Common.Modules.OperatorTask.OperatorTask.OperatorTaskType.StocktakeTask));
                }

                await Close(new StocktakeProcessResultModel() { IsTaskCompleted = true });
            }
            else if (operationResult == FinishStocktakeResult.Unknown || operationResult == FinishStocktakeResult.Failure)
            {
                BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("global_unknown_error"));
            }
            else
            {
                BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("global_operation_canceled"));
            }
        }

        /// <summary>
        /// Returns the new stocktake id, or null after playing the danger sound and handing the
        /// error code to the error processing service.
        /// </summary>
        private async Task<Guid?> CreateStocktake()
        {
            var apiResult = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new CreateStocktakeRequest(ParentViewModel.StocktakeProcessModel.StorageId));
            if (apiResult.Success)
            {
                return apiResult.ResponseData.StocktakeId;
            }

            BaseClassAggregatedService.AudioService.PlayDangerAlarmShort();
            BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(apiResult.ErrorCode);
            return null;
        }

        /// <summary>
        /// With no stocktake id nothing was ever sent, so there is nothing to finish and Success is
        /// returned, letting SaveAndClose close the view. Without requested products the finish
        /// request is sent directly; with them the server is asked which requested products were
        /// not handled.
        /// </summary>
        private async Task<FinishStocktakeResult> FinishStocktake()
        {
            if (ParentViewModel.StocktakeProcessModel.StocktakeId == null)
            {
                return FinishStocktakeResult.Success;
            }

            if (ParentViewModel.StocktakeProcessModel.ProductsRequested.Any())
            {
                var apiResult = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(
                    new GetStocktakeRequestedButNotHandledProductsRequest(ParentViewModel.StocktakeProcessModel.StocktakeId.Value));

                if (!apiResult.Success)
                {
                    BaseClassAggregatedService.AudioService.PlayDangerAlarmShort();
                    BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("global_unknown_error"));
                    return FinishStocktakeResult.Failure;
                }

                // A missing response body or a null or empty list counts as nothing unhandled, so
                // the stocktake is finished without a dialog.
                if (apiResult.ResponseData?.ProductsRequestedButNotHandled == null || !apiResult.ResponseData.ProductsRequestedButNotHandled.Any())
                {
                    return await SendFinishStocktakeRequest()
                        ? FinishStocktakeResult.Success
                        : FinishStocktakeResult.Failure;
                }

                // Lists the unhandled products by display name, one per line, and puts the list
                // into %ProductsListDescription% of the confirmation text.
                var dialogDescriptionText = string.Empty;
                dialogDescriptionText += BaseClassAggregatedService.LocalizationService.GetString("stocktake_missing_requested_products_list_info")
                                         .Replace("%Products%", string.Join("\n", apiResult.ResponseData.ProductsRequestedButNotHandled.Select(p => p.DisplayName).ToList()));

                // Captured by both dialog actions; it remains Unknown if the dialog completes
                // without either action running.
                var finishStocktakeResult = FinishStocktakeResult.Unknown;

                using (var dialog = await BaseClassAggregatedService.DialogService.CreateDialogWithTextYesNo("StocktakeMissingRequestedProductsDialog",
                    text: BaseClassAggregatedService.LocalizationService.GetString("stocktake_missing_requested_products_info")
                        .Replace("%ProductsListDescription%", dialogDescriptionText),
                    actionYes: async _ =>
                    {
                        var sendRequestResult = await SendFinishStocktakeRequest();
                        finishStocktakeResult = sendRequestResult ? FinishStocktakeResult.Success : FinishStocktakeResult.Failure;
                    },
                    actionNo: _ =>
                    {
                        finishStocktakeResult = FinishStocktakeResult.CancelledByUser;
                        return Task.CompletedTask;
                    },
                    new DialogOptionsModel()
                    {
                        WaitForOnClickActionCompletionBeforeHidingDialog = true
                    }))
                {
                    await await dialog.Show();
                    return finishStocktakeResult;
                }
            }

            return await SendFinishStocktakeRequest()
                ? FinishStocktakeResult.Success
                : FinishStocktakeResult.Failure;
        }

        /// <summary>
        /// Requires a non-null StocktakeId, since Value is read without a check; FinishStocktake
        /// only calls it after confirming the id exists. Failures are passed to the error
        /// processing service, and the bool reports success.
        /// </summary>
        private async Task<bool> SendFinishStocktakeRequest()
        {
            var apiResult = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new FinishStocktakeRequest { StocktakeId = ParentViewModel.StocktakeProcessModel.StocktakeId.Value });
            if (!apiResult.Success)
            {
                BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(apiResult.ErrorCode);
            }

            return apiResult.Success;
        }

        public string ProductText
        {
            get => _productText;
            set => SetProperty(ref _productText, value);
        }

        public MvxObservableCollection<ProductAutocompleteItemModel> ProductSearchItems
        {
            get => _productSearchItems;
            set => SetProperty(ref _productSearchItems, value);
        }

        public ProductAutocompleteItemModel Product
        {
            get => _product;
            set => SetProperty(ref _product, value);
        }

        public string CurrentProductSearchItemText
        {
            get => _currentProductSearchItemText;
            set => SetProperty(ref _currentProductSearchItemText, value);
        }

        /// <summary>
        /// Each command is built on first access and cached in its backing field, so bindings
        /// always get the same instance.
        /// </summary>
        public ICommand Save => _save ??= new NonParallelCommandAsync(async () => await SaveHandler());
        public ICommand Cancel => _cancel ??= new NonParallelCommandAsync(CancelHandler);
        public ICommand SaveAndClose => _saveAndClose ??= new NonParallelCommandAsync(async () => await SaveAndCloseHandler());

        public int? Quantity
        {
            get => _quantity;
            set => SetProperty(ref _quantity, value);
        }

        public Guid OwnerId
        {
            get => _ownerId;
            set => SetProperty(ref _ownerId, value);
        }

        public bool? ProductCodeValid
        {
            get => _productCodeValid;
            set => SetProperty(ref _productCodeValid, value);
        }

        /// <summary>
        /// True whenever the collection is not null; the backing field starts as an empty
        /// collection, so this is true unless ProductSearchItems is set to null.
        /// </summary>
        public bool HasFoundProduct => ProductSearchItems != null;
        /// <summary>
        /// A stocktake without a container id counts as a location stocktake, and so does a null
        /// StocktakeProcessModel, because the null-conditional access then yields null.
        /// </summary>
        public bool IsLocationStocktake => ParentViewModel.StocktakeProcessModel?.ContainerId == null;
        public bool IsContainerStocktake => !IsLocationStocktake;
        /// <summary>
        /// Emptying the storage is offered only when the stocktake has no requested products; the
        /// missing-container action also needs a container stocktake.
        /// </summary>
        public bool IsEmptyStorageVisible => !ParentViewModel.StocktakeProcessModel.ProductsRequested.Any();
        public bool IsMissingContainerVisible => IsContainerStocktake && !ParentViewModel.StocktakeProcessModel.ProductsRequested.Any();
        public MvvmCross.Commands.IMvxAsyncCommand EmptyStorage => _emptyStorage ??= new NonParallelCommandAsync(EmptyStorageHandler);

        public MvvmCross.Commands.IMvxAsyncCommand MissingContainer => _missingContainer ??= new NonParallelCommandAsync(MissingContainerHandler);
    }
}
