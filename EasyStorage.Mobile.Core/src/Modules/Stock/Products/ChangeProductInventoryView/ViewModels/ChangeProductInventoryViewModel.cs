/*
 * Backs the screen that changes the stock of one product at one storage location by a signed
 * amount. Selecting a product copies its track and require flags for each attribute and clears
 * entered attributes and errors, while the sign of Amount switches the button text and whether
 * attribute fields are shown. ChangeHandler hides the keyboard, requires an amount, validates
 * required attributes, and sends the request through the authorized mobile API client. It then
 * either resets the form or routes the error, sending attribute conflicts through the message
 * formatter. These reactions are tied to property changes by the watchers registered in
 * SetupPropertyWatchers.
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Command;
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ChangeProductInventoryView;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ChangeProductInventoryView.Formatters;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Models.Storage;
using MvvmCross.Commands;
using System;
using System.Linq;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.Time;

namespace EasyStorage.Mobile.Core.Modules.Stock.Products.ChangeProductInventoryView.ViewModels
{
    public class ChangeProductInventoryViewModel : BaseViewModel
    {
        /// <summary>
        /// Created here rather than injected; it shares the base service's localization service.
        /// </summary>
        private readonly ChangeProductInventoryAttributeErrorMessageFormatter _attributeErrorFormatter;
        private readonly ITimeService _timeService;

        public ChangeProductInventoryViewModel(IBaseClassAggregatedService baseClassAggregatedService, ITimeService timeService) : base(baseClassAggregatedService)
        {
            _timeService = timeService;
            _attributeErrorFormatter = new ChangeProductInventoryAttributeErrorMessageFormatter(
                baseClassAggregatedService.LocalizationService);
        }

        /// <summary>
        /// Adds to the base validity the rule that an amount must be entered. Because this value is
        /// computed, the Amount watcher raises a change notification for it so bindings re-read it.
        /// </summary>
        public bool FormValidatorIsFormValid => base.FormValidatorIsFormValid &&
                                                Amount != null;

        private ProductAutocompleteItemModel _product;
        private StorageFullModel _sourceStorage;
        private int? _amount;
        private bool _allowAmountLowerThanZero;
        private string _changeInventoryButtonText;
        private IMvxAsyncCommand _cancel;
        private IMvxAsyncCommand _changeInventoryButtonClick;
        private bool _automaticallySubmitForm;
        /// <summary>
        /// Starts true so attribute fields are visible before any amount is entered;
        /// ConfigureChangeButtonText hides them for negative amounts.
        /// </summary>
        private bool _showAttributeFields = true;

        private DateTime? _expirationDate;
        private string _batchNumber;
        private DateTime? _manufacturingDate;
        private bool _trackExpirationDate;
        private bool _requireExpirationDate;
        private bool _trackManufacturingDate;
        private bool _requireManufacturingDate;
        private bool _trackBatchNumber;
        private bool _requireBatchNumber;
        private bool _trackDeliveryNumber;
        private string _expirationDateValidationError;
        private string _manufacturingDateValidationError;
        private string _batchNumberValidationError;

        /// <summary>
        /// Negative amounts are allowed only when the user is an operator master; the auto-submit
        /// flag comes from the tenant's mobile product settings.
        /// </summary>
        public override Task InitializeView()
        {
            AllowAmountLowerThanZero = BaseClassAggregatedService.GlobalStateService.UserData.IsOperatorMaster();

            AutomaticallySubmitForm = BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.ProductSettings.AutomaticallySubmitForm;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Amount has two watchers: one updates the button text and attribute-field visibility, and
        /// the other re-raises FormValidatorIsFormValid.
        /// </summary>
        public override void SetupPropertyWatchers()
        {
            WatchProperty(nameof(Amount), ConfigureChangeButtonText);
            WatchProperty(nameof(Amount),
                () => RaisePropertyChanged(nameof(FormValidatorIsFormValid)));
            WatchProperty(nameof(Product), OnProductChanged);
            WatchAutomaticallySubmitForm();
        }

        /// <summary>
        /// Turning auto-submit on sets Amount to 1, and turning it off clears Amount. The flag is
        /// also copied into FormValidatorAutomaticFormSubmission.
        /// </summary>
        private void WatchAutomaticallySubmitForm()
        {
            WatchProperty(nameof(AutomaticallySubmitForm), () =>
            {
                FormValidatorAutomaticFormSubmission = AutomaticallySubmitForm;
                if (AutomaticallySubmitForm)
                {
                    Amount = 1;
                }
                else
                {
                    Amount = null;
                }
            });
        }

        /// <summary>
        /// Both branches clear entered attributes and errors, so values typed for one product never
        /// carry over to the next. A null product resets every flag to false.
        /// </summary>
        private void OnProductChanged()
        {
            if (Product != null)
            {
                TrackExpirationDate = Product.TrackExpirationDate;
                RequireExpirationDate = Product.RequireExpirationDate;
                TrackManufacturingDate = Product.TrackManufacturingDate;
                RequireManufacturingDate = Product.RequireManufacturingDate;
                TrackBatchNumber = Product.TrackBatchNumber;
                RequireBatchNumber = Product.RequireBatchNumber;
                TrackDeliveryNumber = Product.TrackDeliveryNumber;

                ClearProductAttributes();
                ClearValidationErrors();
            }
            else
            {
                TrackExpirationDate = false;
                RequireExpirationDate = false;
                TrackManufacturingDate = false;
                RequireManufacturingDate = false;
                TrackBatchNumber = false;
                RequireBatchNumber = false;
                TrackDeliveryNumber = false;
                ClearProductAttributes();
                ClearValidationErrors();
            }
        }

        private void ClearValidationErrors()
        {
            ExpirationDateValidationError = null;
            ManufacturingDateValidationError = null;
            BatchNumberValidationError = null;
        }

        public ProductAutocompleteItemModel Product
        {
            get => _product;
            set => SetProperty(ref _product, value);
        }

        public StorageFullModel SourceStorage
        {
            get => _sourceStorage;
            set => SetProperty(ref _sourceStorage, value);
        }

        public int? Amount
        {
            get => _amount;
            set => SetProperty(ref _amount, value);
        }

        public bool AllowAmountLowerThanZero
        {
            get => _allowAmountLowerThanZero;
            set => SetProperty(ref _allowAmountLowerThanZero, value);
        }

        public string ChangeInventoryButtonText
        {
            get => _changeInventoryButtonText;
            set => SetProperty(ref _changeInventoryButtonText, value);
        }

        /// <summary>
        /// The command is built on first access and then reused.
        /// </summary>
        public IMvxAsyncCommand Cancel => _cancel ??= new NonParallelCommandAsync(CancelHandler);

        public IMvxAsyncCommand ChangeInventoryButtonClick => _changeInventoryButtonClick ??=
            new NonParallelCommandAsync(async () => { await ChangeHandler(); });

        public async Task CancelHandler()
        {
            BaseClassAggregatedService.KeyboardService.HideKeyboard();
            await Close();
        }

        /// <summary>
        /// A missing Amount returns silently. Failed validation plays the danger alarm and stops
        /// before any request is sent. Product and SourceStorage must be set before this runs,
        /// because CreateChangeInventoryRequest reads their Id.
        /// </summary>
        public async Task ChangeHandler()
        {
            BaseClassAggregatedService.KeyboardService.HideKeyboard();
            if (!Amount.HasValue)
                return;

            if (!ValidateAttributesAndShowErrors())
            {
                BaseClassAggregatedService.AudioService.PlayDangerAlarmShort();
                return;
            }

            var request = CreateChangeInventoryRequest();
            var result = await ExecuteChangeInventoryRequest(request);

            if (result.Success)
            {
                HandleSuccessfulChange();
            }
            else
            {
                HandleChangeError(result);
            }
        }

        /// <summary>
        /// Zero and negative amounts pass with no errors, so decreases never require attributes.
        /// For positive amounts, an attribute is checked only when it is both tracked and required,
        /// and every failure is reported at once rather than stopping at the first.
        /// </summary>
        private bool ValidateAttributesAndShowErrors()
        {
            bool isValid = true;

            // Earlier messages are cleared first, so a field that has been fixed loses its error
            // on the next attempt.
            ClearValidationErrors();

            if (Amount <= 0)
                return true;

            if (TrackExpirationDate && RequireExpirationDate)
            {
                if (!ExpirationDate.HasValue)
                {
                    ExpirationDateValidationError = BaseClassAggregatedService.LocalizationService.GetString("change_product_inventory_expiration_date_required");
                    isValid = false;
                }
            }

            if (TrackManufacturingDate && RequireManufacturingDate)
            {
                if (!ManufacturingDate.HasValue)
                {
                    ManufacturingDateValidationError = BaseClassAggregatedService.LocalizationService.GetString("change_product_inventory_manufacturing_date_required");
                    isValid = false;
                }
            }

            if (TrackBatchNumber && RequireBatchNumber)
            {
                if (string.IsNullOrWhiteSpace(BatchNumber))
                {
                    BatchNumberValidationError = BaseClassAggregatedService.LocalizationService.GetString("change_product_inventory_batch_number_required");
                    isValid = false;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Attributes of untracked kinds are sent as null even if a value was entered before.
        /// Quantity carries the sign of Amount, and the storage held in SourceStorage is sent as
        /// DestinationStorageId.
        /// </summary>
        private ChangeProductInventoryRequest CreateChangeInventoryRequest()
        {
            var request = new ChangeProductInventoryRequest
            {
                ProductId = Product.Id,
                Quantity = Amount.Value,
                DestinationStorageId = SourceStorage.Id,
                ExpirationDate = TrackExpirationDate ? ExpirationDate : null,
                BatchNumber = TrackBatchNumber ? BatchNumber : null,
                ManufacturingDate = TrackManufacturingDate ? ManufacturingDate : null,
            };

            return request;
        }

        /// <summary>
        /// The returned result's Success, ErrorCode and ErrorDataDictionary drive ChangeHandler and
        /// HandleChangeError.
        /// </summary>
        private async Task<EasyStorage.Common.Infrastructure.HttpClient.HttpResult<ChangeProductInventoryResponse>> ExecuteChangeInventoryRequest(ChangeProductInventoryRequest request)
        {
            var authorizedClient = BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient();
            return await authorizedClient.Execute(request);
        }

        /// <summary>
        /// Product and storage controls are cleared only if a view is attached. Amount is kept
        /// while auto-submit is on, so the same amount stays for the next submission.
        /// </summary>
        private void HandleSuccessfulChange()
        {
            BaseClassAggregatedService.AudioService.PlaySuccessAlarmShort();

            GetView<IChangeProductInventoryView>()?.ClearProductControl();
            GetView<IChangeProductInventoryView>()?.ClearStorageControl();
            if (!AutomaticallySubmitForm)
            {
                Amount = null;
            }

            ClearProductAttributes();
            ClearValidationErrors();

            BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService
                .GetString("change_product_inventory_changed"));
        }

        /// <summary>
        /// Clears only the entered values; the track and require flags stay as they are.
        /// </summary>
        private void ClearProductAttributes()
        {
            ExpirationDate = null;
            BatchNumber = null;
            ManufacturingDate = null;
        }

        /// <summary>
        /// The danger alarm plays for every error. Routing order: not enough stock; then an
        /// attribute conflict, formatted locally and shown with an empty title; then other errors
        /// that carry data, via ProcessMoveErrorResponse; and last, errors handled by code alone.
        /// </summary>
        private void HandleChangeError(EasyStorage.Common.Infrastructure.HttpClient.HttpResult<ChangeProductInventoryResponse> result)
        {
            BaseClassAggregatedService.AudioService.PlayDangerAlarmShort();

            if (result.ErrorCode == BusinessLogicErrorCode.CantDecreaseBelowZero)
            {
                BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService
                    .GetString("change_product_inventory_not_enough_product_on_location"));
            }
            else if (result.ErrorCode == BusinessLogicErrorCode.AttributeConflict)
            {
                var message = _attributeErrorFormatter.FormatAttributeConflictMessage(result.ErrorDataDictionary);
                BaseClassAggregatedService.NotificationService.NotifyError(string.Empty, message);
            }
            else if (result.ErrorDataDictionary.Any())
            {
                BaseClassAggregatedService.ApiErrorProcessingService.ProcessMoveErrorResponse(result.ErrorCode, result.ErrorDataDictionary);
            }
            else
            {
                BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(result.ErrorCode);
            }
        }

        /// <summary>
        /// Null and zero count as an increase, so the fields stay visible until a negative amount
        /// is entered. For example, Amount -3 shows the decrease text and hides the fields, while 0
        /// shows the increase text.
        /// </summary>
        private void ConfigureChangeButtonText()
        {
            if (Amount >= 0 || Amount == null)
            {
                ChangeInventoryButtonText =
                    BaseClassAggregatedService.LocalizationService.GetString("change_product_inventory_change_increase");
                
                ShowAttributeFields = true;
            }
            else
            {
                ChangeInventoryButtonText =
                    BaseClassAggregatedService.LocalizationService.GetString("change_product_inventory_change_decrease");

                ShowAttributeFields = false;
            }
        }

        public DateTime? ExpirationDate
        {
            get => _expirationDate;
            set => SetProperty(ref _expirationDate, value);
        }

        public string BatchNumber
        {
            get => _batchNumber;
            set => SetProperty(ref _batchNumber, value);
        }

        public DateTime? ManufacturingDate
        {
            get => _manufacturingDate;
            set => SetProperty(ref _manufacturingDate, value);
        }

        /// <summary>
        /// Upper bound for the manufacturing date: today's date with the time part removed, read
        /// from the time service on each get.
        /// </summary>
        public DateTime? ManufacturingMaxDate => _timeService.GetCurrentDateTime().Date;

        public bool TrackExpirationDate
        {
            get => _trackExpirationDate;
            set => SetProperty(ref _trackExpirationDate, value);
        }

        public bool RequireExpirationDate
        {
            get => _requireExpirationDate;
            set => SetProperty(ref _requireExpirationDate, value);
        }

        public bool TrackManufacturingDate
        {
            get => _trackManufacturingDate;
            set => SetProperty(ref _trackManufacturingDate, value);
        }

        public bool RequireManufacturingDate
        {
            get => _requireManufacturingDate;
            set => SetProperty(ref _requireManufacturingDate, value);
        }

        public bool TrackBatchNumber
        {
            get => _trackBatchNumber;
            set => SetProperty(ref _trackBatchNumber, value);
        }

        public bool RequireBatchNumber
        {
            get => _requireBatchNumber;
            set => SetProperty(ref _requireBatchNumber, value);
        }

        public bool TrackDeliveryNumber
        {
            get => _trackDeliveryNumber;
            set => SetProperty(ref _trackDeliveryNumber, value);
        }

        public bool ShowAttributeFields
        {
            get => _showAttributeFields;
            set => SetProperty(ref _showAttributeFields, value);
        }

        public bool AutomaticallySubmitForm
        {
            get => _automaticallySubmitForm;
            set => SetProperty(ref _automaticallySubmitForm, value);
        }

        public string ExpirationDateValidationError
        {
            get => _expirationDateValidationError;
            set => SetProperty(ref _expirationDateValidationError, value);
        }

        public string ManufacturingDateValidationError
        {
            get => _manufacturingDateValidationError;
            set => SetProperty(ref _manufacturingDateValidationError, value);
        }

        public string BatchNumberValidationError
        {
            get => _batchNumberValidationError;
            set => SetProperty(ref _batchNumberValidationError, value);
        }
    }
}
