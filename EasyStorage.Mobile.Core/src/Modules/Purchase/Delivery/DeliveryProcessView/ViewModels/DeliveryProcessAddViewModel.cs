/*
 * Drives the screen where a delivery's products are received into a destination storage, which is
 * either a location or a container. InitializeView copies tenant delivery settings, resets the
 * form and publishes a request for the delivery's containers. It then hooks handlers onto
 * ParentViewModel's DeliveryProducts, AutomaticallySubmitForm and AllProductsAreReceived, and onto
 * this model's selected product and destination storage. Those handlers reload product data,
 * tracking flags, the zone choice and an auto-filled amount. Add checks the required tracking
 * attributes, sends a DeliveryReceiveRequest, reports the outcome with sound and a notification,
 * clears the form and asks again for products and containers. Complete lists products whose
 * received and ordered quantities differ, then asks for confirmation before completing the
 * delivery on the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Common.Infrastructure.Time;
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Common.Modules.Warehouse.Zone;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Controls;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Models.Shared;
using EasyStorage.Mobile.Core.Models.Storage;
using EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.Formatters;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.Models;
using GetDeliveryContainersResponse = EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView.GetDeliveryContainersResponse;
using GetDeliveryContainersRequest = EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess.GetDeliveryContainersRequest;
using GetDeliveryProductsRequest = EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess.GetDeliveryProductsRequest;

namespace EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.ViewModels
{
	/// <summary>
	/// Reads the delivery, its products and its flags from ParentViewModel. The only thing it
	/// writes back to the parent is the selected product on DeliveryProcessModel; everything else
	/// goes out as messenger messages or server calls.
	/// </summary>
	public class DeliveryProcessAddViewModel : ChildBaseViewModel<DeliveryProcessViewModel, DeliveryProcessAddParameter>
	{
		#region Fields

		private MvxSubscriptionToken _deliveryStorageFetchedToken;
		private MvxSubscriptionToken _goToAddViewModelAndSetProductCode;
		/// <summary>
		/// Set while a receive request is awaiting the server, so an Add tap during that wait is
		/// ignored instead of sending the same receive twice; cleared once the response has been
		/// handled.
		/// </summary>
		private bool _isProcessing;
		/// <summary>
		/// Turns the error data of an ActiveOrdersGroupedByAttribute failure into the text shown to
		/// the user.
		/// </summary>
		private readonly ProductAttributeErrorMessageFormatter _attributeErrorFormatter;

		#endregion

		#region Properties

		private ITimeService TimeService { get; }
		
		public ProductAutocompleteItemModel SelectedProductSearchItem
		{
			get => _selectedProductSearchItem; set => SetProperty(ref _selectedProductSearchItem, value);
		}

		/// <summary>
		/// Adds to the base form check the rule that an amount must be present. Only null fails
		/// here; zero or a negative number still counts as a value. This member has no backing
		/// field, so the watchers in InitializeView raise its change notification.
		/// </summary>
		public bool FormValidatorIsFormValid => base.FormValidatorIsFormValid && AmountInContainer.HasValue;

		/// <summary>
		/// Shared placeholder that keeps Zones and SelectedZone non-null until SetDefaultZone,
		/// called from InitModel, replaces both with the real zone list.
		/// </summary>
		private readonly static ZoneModel EmptyZone = new ZoneModel();

		public List<ZoneModel> Zones 
		{ 
			get => _zones; 
			set => SetProperty(ref _zones, value); 
		}
		private List<ZoneModel> _zones = new List<ZoneModel> { EmptyZone };

		public ZoneModel SelectedZone 
		{ 
			get => _selectedZone; 
			set => SetProperty(ref _selectedZone, value); 
		}
		private ZoneModel _selectedZone = EmptyZone;

		public Guid OwnerId
		{
			get => _ownerId;
			set => SetProperty(ref _ownerId, value);
		}

		public string ProductText
		{
			get => _productText;
			// The incoming value passes through GetScannedCodeIfContainsMarkers before it is
			// stored, so a read can return something different from what was assigned; ProductCode
			// behaves the same way.
			set => SetProperty(ref _productText, value.GetScannedCodeIfContainsMarkers());
		}

		public string ProductAmountText
		{
			get => _productAmountText;
			set => SetProperty(ref _productAmountText, value);
		}

		public bool? ProductValid
		{
			get => _productValid;
			set => SetProperty(ref _productValid, value);
		}

		public string Tags
		{
			get => _tags;
			set => SetProperty(ref _tags, value);
		}

		public string ProductCode
		{
			get => _productCode;
			set => SetProperty(ref _productCode, value.GetScannedCodeIfContainsMarkers());
		}

		public int? AmountInContainer
		{
			get => _amountInContainer;
			set => SetProperty(ref _amountInContainer, value);
		}

		public DeliveryProductModel Product
		{
			get => _product;
			set => SetProperty(ref _product, value);
		}

		public StorageFullModel DestinationStorage
		{
			get => _destinationStorage;
			// Also keeps IsDestinationStorageIsContainer in step: it becomes true only for a
			// non-null storage whose IsLocation is false, and a null storage gives false. A change
			// here also runs the handler set up in WatchDestinationStorage.
			set { SetProperty(ref _destinationStorage, value); IsDestinationStorageIsContainer = value is { IsLocation: false }; }
		}

		public bool IsDestinationStorageIsContainer
		{
			get => _isDestinationStorageIsContainer;
			set => SetProperty(ref _isDestinationStorageIsContainer, value);
		}

		public List<GetDeliveryContainersResponse.DeliveryStorageModel> DeliveryStorage
		{
			get => _deliveryStorage;
			set => SetProperty(ref _deliveryStorage, value);
		}
		/// <summary>
		/// Containers of this delivery, filled from DeliveryContainersFetched. SetDestinationZone
		/// looks up DestinationStorage in this list by barcode to find the container's zone.
		/// </summary>
		private List<GetDeliveryContainersResponse.DeliveryStorageModel> _deliveryStorage = new List<GetDeliveryContainersResponse.DeliveryStorageModel>();

		/// <summary>
		/// Autocomplete source, rebuilt from the parent's DeliveryProducts each time that list
		/// changes.
		/// </summary>
		public MvxObservableCollection<ProductAutocompleteItemModel> ProductsCache
		{
			get => _productsCache;
			set => SetProperty(ref _productsCache, value);
		}
		
		public ICommand Cancel
		{
			get
			{
				_cancel = new MvxCommand(() => CancelHanlder());
				return _cancel;
			}
		}

		public ICommand Add
		{
			get 
			{
				// AddHandler runs as an async lambda inside a plain MvxCommand, so Execute returns
				// at the first await. Repeated taps during the server call are filtered by
				// _isProcessing, not by the command.
				_add = new MvxCommand(async () => { await AddHandler(); });
				return _add;
			}
		}
		
		public ICommand Complete 
		{
			get
			{
				// MvxAsyncCommand awaits CompleteHandler as a Task.
				_complete = new MvxAsyncCommand(CompleteHandler);
				return _complete;
			}
		}

		/// <summary>
		/// This flag and the next are copied from the server-side tenant settings in
		/// InitializeView; AutoFillProductAmountIfEnabled reads this one.
		/// </summary>
		public bool AutoCompleteProductAmount { get; set; }

		public bool DeliveryAllowReceiveOnlyOnContainersInReceiveZones { get; set; }

		public ButtonTypeEnum CompleteButtonType
		{
			get => _completeButtonType;
			set => SetProperty(ref _completeButtonType, value);
		}
		/// <summary>
		/// Starts as Custom; OnFinished switches it to Primary once every product of the delivery
		/// is received.
		/// </summary>
		private ButtonTypeEnum _completeButtonType = ButtonTypeEnum.Custom;

		// ---- Tracking fields ----

		public DateTime? ExpirationDate
		{
			get => _expirationDate;
			set => SetProperty(ref _expirationDate, value);
		}

		/// <summary>
		/// The current date from TimeService with the time part cut off, worked out again on every
		/// read. If the service returns 14:30, the bound is midnight of that same day.
		/// </summary>
		public DateTime? ExpirationMinDate => TimeService.GetCurrentDateTime().Date;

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
		/// Upper bound for the manufacturing date picker, computed the same way as
		/// ExpirationMinDate.
		/// </summary>
		public DateTime? ManufacturingMaxDate => TimeService.GetCurrentDateTime().Date;

		/// <summary>
		/// Each Track flag decides whether its value is sent with a receive. A Track flag paired
		/// with its Require flag decides whether a missing value blocks Add. All of these flags are
		/// copied from the selected search item by ApplyProductTrackingSettings.
		/// </summary>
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

		/// <summary>
		/// Has no input of its own; it is passed unchanged as the last argument of
		/// DeliveryReceiveRequest.
		/// </summary>
		public bool TrackDeliveryNumber
		{
			get => _trackDeliveryNumber;
			set => SetProperty(ref _trackDeliveryNumber, value);
		}

		// ---- Validation error messages ----

		public string ExpirationDateValidationError
		{
			// ValidateAttributesAndShowErrors fills these three messages with localized text, and
			// null means there is no error. ValidateAttributesAndShowErrors,
			// ClearProductAttributes and a successful receive all set the three back to null.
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

		#endregion

		#region Lifecycle

		public DeliveryProcessAddViewModel(IBaseClassAggregatedService baseClassAggregatedService, ITimeService timeService) : base(baseClassAggregatedService)
		{
			TimeService = timeService;
			// The formatter gets the same localization service used for every other message in
			// this view model.
			_attributeErrorFormatter = new ProductAttributeErrorMessageFormatter(baseClassAggregatedService.LocalizationService);
		}

		public override Task InitializeView()
		{
			// Both settings are read before InitModel so they are already in place when the
			// product and zone logic first runs.
			AutoCompleteProductAmount = BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings
				.MobileSettings.DeliverySettings.AutoCompleteProductAmount;

			DeliveryAllowReceiveOnlyOnContainersInReceiveZones = BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings
				.DeliverySettings.DeliveryAllowReceiveOnlyOnContainersInReceiveZones;

			// InitModel runs before the Watch calls below, so the values it assigns are already
			// set when those handlers are registered.
			InitModel();

			// The answer to this request comes back as DeliveryContainersFetched, which the
			// subscription in ConfigureSubscriptionsObsoleteInFuture handles.
			BaseClassAggregatedService.Messenger.Publish(new GetDeliveryContainersRequest(this) 
			{ 
				DeliveryId = ParentViewModel.DeliveryProcessModel.Delivery.Id 
			});

			WatchAutomaticallySubmitForm();
			WatchSelectedProductSearchItem();
			WatchDestinationStorage();
			WatchDeliveryProducts();
			WatchAllProductsAreReceived();

			// Validation: re-evaluate when attribute values change
			WatchProperty(nameof(ExpirationDate), () => RaisePropertyChanged(() => FormValidatorIsFormValid));
			WatchProperty(nameof(ManufacturingDate), () => RaisePropertyChanged(() => FormValidatorIsFormValid));
			WatchProperty(nameof(BatchNumber), () => RaisePropertyChanged(() => FormValidatorIsFormValid));
			WatchProperty(nameof(AmountInContainer), () => RaisePropertyChanged(() => FormValidatorIsFormValid));

			// The tracking flags raise the same notification, so a binding to
			// FormValidatorIsFormValid is read again after the product changes.
			WatchProperty(nameof(TrackExpirationDate), () => RaisePropertyChanged(() => FormValidatorIsFormValid));
			WatchProperty(nameof(RequireExpirationDate), () => RaisePropertyChanged(() => FormValidatorIsFormValid));
			WatchProperty(nameof(TrackManufacturingDate), () => RaisePropertyChanged(() => FormValidatorIsFormValid));
			WatchProperty(nameof(RequireManufacturingDate), () => RaisePropertyChanged(() => FormValidatorIsFormValid));
			WatchProperty(nameof(TrackBatchNumber), () => RaisePropertyChanged(() => FormValidatorIsFormValid));
			WatchProperty(nameof(RequireBatchNumber), () => RaisePropertyChanged(() => FormValidatorIsFormValid));

			return Task.CompletedTask;
		}

		/// <summary>
		/// Clears all three messages first, then checks each attribute that is both tracked and
		/// required. When a value is missing it sets that attribute's message and marks the result
		/// false. Example: expiration tracked and required, ExpirationDate null, AmountInContainer
		/// 5, gives an error and false; with an amount of 0 the method returns true with no errors.
		/// A null amount does not take the early exit, because a lifted comparison with null is
		/// false.
		/// </summary>
		private bool ValidateAttributesAndShowErrors()
		{
			var isValid = true;

			ExpirationDateValidationError = null;
			ManufacturingDateValidationError = null;
			BatchNumberValidationError = null;

			if (AmountInContainer <= 0)
				return true;

			if (TrackExpirationDate && RequireExpirationDate)
			{
				if (!ExpirationDate.HasValue)
				{
					ExpirationDateValidationError = BaseClassAggregatedService.LocalizationService.GetString("delivery_process_expiration_date_required");
					isValid = false;
				}
			}

			if (TrackManufacturingDate && RequireManufacturingDate)
			{
				if (!ManufacturingDate.HasValue)
				{
					ManufacturingDateValidationError = BaseClassAggregatedService.LocalizationService.GetString("delivery_process_manufacturing_date_required");
					isValid = false;
				}
			}

			// IsNullOrWhiteSpace means a batch number made only of spaces counts as missing.
			if (TrackBatchNumber && RequireBatchNumber && string.IsNullOrWhiteSpace(BatchNumber))
			{
				BatchNumberValidationError = BaseClassAggregatedService.LocalizationService.GetString("delivery_process_batch_number_required");
				isValid = false;
			}

			return isValid;
		}

		/// <summary>
		/// Two handlers on the same parent property: the first updates the quantities of the
		/// product being received, and the second rebuilds the autocomplete list.
		/// </summary>
		private void WatchDeliveryProducts()
		{
			WatchProperty(ParentViewModel, nameof(ParentViewModel.DeliveryProducts), RefreshProductQuantityBaseOnParentViewModel);
			WatchProperty(ParentViewModel, nameof(ParentViewModel.DeliveryProducts), SetProductAutocompleteProductsCache);
		}

		private void SetProductAutocompleteProductsCache()
		{
			// Each delivery product becomes one autocomplete item, carrying its tracking and
			// requirement flags. ApplyProductTrackingSettings later reads those flags from the
			// chosen item.
			var products = ParentViewModel.DeliveryProducts?.Select(p => new ProductAutocompleteItemModel
			{
				Id = p.ProductId,
				Code = p.ProductCode,
				Barcode = p.ProductBarcode,
				Name = p.ProductName,
				DisplayName = p.ProductDisplayName,
				Reference = p.ProductReference,
				ProductPackageWithoutBarcode = p.ProductPackageWithoutBarcode,
				TrackExpirationDate = p.TrackExpirationDate,
				RequireExpirationDate = p.RequireExpirationDate,
				TrackManufacturingDate = p.TrackManufacturingDate,
				RequireManufacturingDate = p.RequireManufacturingDate,
				TrackBatchNumber = p.TrackBatchNumber,
				RequireBatchNumber = p.RequireBatchNumber,
				TrackDeliveryNumber = p.TrackDeliveryNumber,
			}).ToList();
			// A null product list gives an empty cache instead of a null collection.
			ProductsCache = new MvxObservableCollection<ProductAutocompleteItemModel>(products ?? []);
		}

		/// <summary>
		/// Copies the latest received and ordered quantities of the current product from the
		/// parent's list, and rebuilds the amount text only when one of them differs. Example: if
		/// the shown product was 4 of 10 and the list now says 6 of 10, both values are copied and
		/// the text changes.
		/// </summary>
		private void RefreshProductQuantityBaseOnParentViewModel()
		{
			if (Product != null && ParentViewModel.DeliveryProducts != null)
			{
				var deliveryProductLatest = ParentViewModel.DeliveryProducts.FirstOrDefault(p => p.ProductId == Product.ProductId);
				if (deliveryProductLatest != null)
				{
					if (deliveryProductLatest.QuantityReceived != Product.QuantityReceived || deliveryProductLatest.QuantityOrdered != Product.QuantityOrdered)
					{
						Product.QuantityReceived = deliveryProductLatest.QuantityReceived;
						Product.QuantityOrdered = deliveryProductLatest.QuantityOrdered;
						SetProductAmountText();
					}
				}
			}
		}

		private void OnFinished()
		{
			CompleteButtonType = ButtonTypeEnum.Primary;
		}

		private void WatchDestinationStorage()
		{
			// The zone is worked out again for every new storage. The amount is auto-filled only
			// when it is null or not positive, because the pattern "is not > 0" matches null as
			// well, so an amount already typed in is kept.
			WatchProperty(nameof(DestinationStorage), async () =>
			{
				SetDestinationZone();
				if(AmountInContainer is not > 0) 
					await AutoFillProductAmountIfEnabled();
			});
		}

		private void WatchAllProductsAreReceived()
		{
			// Only a change to true matters; going back to false leaves the button type as it is.
			WatchProperty(ParentViewModel, nameof(ParentViewModel.AllProductsAreReceived), () =>
			{
				if (ParentViewModel.AllProductsAreReceived)
				{
					OnFinished();
				}
			});
		}

		private void WatchSelectedProductSearchItem()
		{
			// The amount is auto-filled only after product data has loaded and a product was
			// actually found.
			WatchProperty(nameof(SelectedProductSearchItem), async () =>
			{
				await LoadAndApplyProductData();
				if (Product != null)
				{
					await AutoFillProductAmountIfEnabled();
				}
			});
		}

		private void WatchAutomaticallySubmitForm()
		{
			// Mirrors the parent's flag into the form's automatic submission and sets the amount
			// to 1 or clears it. AutoFillProductAmountIfEnabled does nothing while the flag is on,
			// so the 1 is kept.
			WatchProperty(ParentViewModel, nameof(ParentViewModel.AutomaticallySubmitForm), () =>
			{
				FormValidatorAutomaticFormSubmission = ParentViewModel.AutomaticallySubmitForm;
				if (ParentViewModel.AutomaticallySubmitForm)
				{
					AmountInContainer = 1;
				}
				else
				{
					AmountInContainer = null;
				}
			});
		}

		public override void ConfigureSubscriptionsObsoleteInFuture(bool isAlreadyInitialized)
		{
			// The tokens are kept in fields so the subscriptions live as long as this view model
			// and can be released in DisposeSubscriptions.
			_deliveryStorageFetchedToken = BaseClassAggregatedService.Messenger.Subscribe<DeliveryContainersFetched>(d =>
			{
				DeliveryStorage = d.DeliveryContainers;
				SetDestinationZone();
			});

			// A product picked elsewhere is stored on the parent's model, and SetModelData copies
			// it into SelectedProductSearchItem, which starts the product load. It is ignored when
			// the parent has no DeliveryProcessModel.
			_goToAddViewModelAndSetProductCode = BaseClassAggregatedService.Messenger.Subscribe<GoToAddViewModelAndSetProduct>(e =>
			{
				if (ParentViewModel.DeliveryProcessModel != null)
				{
					ParentViewModel.DeliveryProcessModel.SelectedProduct = e.Product;
					SetModelData();
				}
			});
		}
		
		public override void DisposeSubscriptions()
		{
			_deliveryStorageFetchedToken.DisposeIfNotNull();
			_goToAddViewModelAndSetProductCode.DisposeIfNotNull();
		}

		/// <summary>
		/// Clears the product state, takes over any product already selected on the parent, and
		/// rebuilds the zone list with its placeholder selected.
		/// </summary>
		private void InitModel()
		{
			Product = null;
			ProductCode = null;
			ProductValid = null;
			AmountInContainer = null;
			SetModelData();
			SetDefaultZone();
		}

		public void SetModelData()
		{
			if(ParentViewModel.DeliveryProcessModel?.SelectedProduct != null)
			{
				SelectedProductSearchItem = ParentViewModel.DeliveryProcessModel.SelectedProduct;
			}
		}

		private async Task ShowCompleteDeliveryDialog(string question)
		{
			// An empty or null question falls back to the standard confirmation text;
			// CompleteHandler passes a list of differing products instead.
			question = string.IsNullOrEmpty(question) ? BaseClassAggregatedService.LocalizationService.GetString("delivery_process_complete_confirmation") : question;

			using var dialog = await BaseClassAggregatedService.DialogService.CreateDialogWithTextYesNo("DeliveryProcessCompleteDialog", question, async _ =>
			{
				// Runs only when the user answers yes. The no callback does nothing.
				var result = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new CompleteDeliveryRequest(ParentViewModel.DeliveryProcessModel.Delivery.Id));
				if (result.Success)
				{
					// A container release error is reported, but the list refresh and close below
					// still happen, because the delivery itself was completed.
					if(result.ResponseData.ReleaseAllContainersBaseException != null)
						ProcessError(result.ResponseData.ReleaseAllContainersBaseException.ErrorCode);

					BaseClassAggregatedService.Messenger.Publish(new RefreshDeliveryListRequest(this));
					BaseClassAggregatedService.Messenger.Publish(new CloseDeliveryProcess(this));
					return;
				}
				ProcessError(result.ErrorCode);
			}, _ =>
			{
				return Task.CompletedTask;
			});

			// Show returns a task whose result is another task. Both levels are awaited before the
			// using declaration disposes the dialog.
			await await dialog.Show();
		}

		/// <summary>
		/// Proposes the outstanding quantity as the amount. It sums ordered minus received over the
		/// delivery rows for the product, and for a container destination caps that sum with the
		/// server's maximum for that container. Example: ordered 10, received 4 gives 6; a
		/// container maximum of 5 gives 5; a maximum of 0 or a failed call keeps 6. If the sum is
		/// zero or negative, nothing is set.
		/// </summary>
		public async Task AutoFillProductAmountIfEnabled()
		{
			if (AutoCompleteProductAmount && !ParentViewModel.AutomaticallySubmitForm && Product != null && DestinationStorage != null 
				&& ParentViewModel.DeliveryProducts != null)
			{
				var productId = Product.ProductId;
				var amountToSet = ParentViewModel.DeliveryProducts
						.Where(p => p.ProductId == productId)
						.Select(p => p.QuantityOrdered - p.QuantityReceived)
						.Sum()
					;

				if(DestinationStorage.IsLocation == false && DestinationStorage.ContainerId.HasValue)
				{
					var amountUsedRes = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(
						new GetMaxProductAmountForContainerRequest(productId, DestinationStorage.ContainerId.Value)
					);
					if (amountUsedRes.Success)
					{
						if (amountUsedRes.ResponseData?.Amount > 0)
						{
							amountToSet = Math.Min(amountToSet, amountUsedRes.ResponseData.Amount);
						}
					}
				}

				if (amountToSet > 0)
				{
					AmountInContainer = amountToSet;
				}
			}
		}

		/// <summary>
		/// Uses the matching delivery row when the product is part of the delivery, with no server
		/// call. Otherwise it fetches the product and builds a model with zero ordered and received
		/// quantities. It returns null when nothing is selected or the fetch fails.
		/// </summary>
		private async Task<DeliveryProductModel> GetProduct()
		{
			if (SelectedProductSearchItem == null)
				return null;

			var existingDeliveryProduct = ParentViewModel.DeliveryProducts?.FirstOrDefault(dp => dp.ProductId == SelectedProductSearchItem.Id);
			if (existingDeliveryProduct != null)
				return existingDeliveryProduct;

			var resProduct = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new GetProductForDeliveryRequest(SelectedProductSearchItem.Id));
			if (resProduct?.Success == true)
			{
				var product = new DeliveryProductModel
				{
					ProductId = resProduct.ResponseData.Id,
					ProductBarcode = resProduct.ResponseData.Barcode,
					ProductCode = resProduct.ResponseData.Code,
					DestinationZoneId = resProduct.ResponseData.DefaultZoneId,
					QuantityOrdered = 0,
					QuantityReceived = 0,
					Tags = resProduct.ResponseData.Tags,
				};
				return product;
			}
			return null; //product does not exist
		}

		/// <summary>
		/// The order matters: tracking flags are applied before the old attribute values and
		/// messages are cleared, so nothing entered for the previous product is sent with the new
		/// one. ProductCode is cleared only when no product was found.
		/// </summary>
		private async Task LoadAndApplyProductData()
		{
			Product = await GetProduct();
			Tags = Product?.Tags;
			ProductValid = Product != null;
			if (Product == null)
				ProductCode = null;

			ApplyProductTrackingSettings();
			ClearProductAttributes();
			UpdateProductRelatedUI();
		}

		/// <summary>
		/// With no selected item every flag is false, so no attribute is checked or sent.
		/// </summary>
		private void ApplyProductTrackingSettings()
		{
			// GetProduct() (above) loads the delivery-specific product, but tracking flags come from the search item.
			if (SelectedProductSearchItem != null)
			{
				TrackExpirationDate = SelectedProductSearchItem.TrackExpirationDate;
				RequireExpirationDate = SelectedProductSearchItem.RequireExpirationDate;
				TrackManufacturingDate = SelectedProductSearchItem.TrackManufacturingDate;
				RequireManufacturingDate = SelectedProductSearchItem.RequireManufacturingDate;
				TrackBatchNumber = SelectedProductSearchItem.TrackBatchNumber;
				RequireBatchNumber = SelectedProductSearchItem.RequireBatchNumber;
				TrackDeliveryNumber = SelectedProductSearchItem.TrackDeliveryNumber;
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
			}
		}

		private void ClearProductAttributes()
		{
			ExpirationDate = null;
			BatchNumber = null;
			ManufacturingDate = null;
			ExpirationDateValidationError = null;
			ManufacturingDateValidationError = null;
			BatchNumberValidationError = null;
		}

		private void UpdateProductRelatedUI()
		{
			SetProductAmountText();
			SetDestinationZone();
		}

		/// <summary>
		/// For 4 received of 10 ordered, the text is 4, the localized "received from" word, 10 and
		/// the localized pieces word; it is null without a product.
		/// </summary>
		private void SetProductAmountText()
		{
			var receivedFrom = BaseClassAggregatedService.LocalizationService.GetString("delivery_process_add_amount_received_from");
			var globalPieces = BaseClassAggregatedService.LocalizationService.GetString("global_pieces");
			ProductAmountText = Product != null ? $"{Product.QuantityReceived} {receivedFrom} {Product.QuantityOrdered} {globalPieces}" : null;
		}

		/// <summary>
		/// Rebuilds the full zone list, then picks a zone in this order: the zone of the matching
		/// delivery container, then the delivery's destination zone, then the product's default
		/// zone; otherwise the placeholder stays selected. Exceptions are logged and not passed on.
		/// </summary>
		public void SetDestinationZone()
		{
			try
			{
				SetDefaultZone();

				var matchedStorage = DeliveryStorage?.FirstOrDefault(ds => ds.Barcode.Equals(DestinationStorage?.Barcode));
				// When no container matches, the placeholder is found here, because Equals on two
				// null nullable values is true. Its null Id then fails the check below, and the
				// later branches are tried.
				var zoneToSelect = Zones.FirstOrDefault(z => z.Id.Equals(matchedStorage?.DestinationZoneId));
				if (zoneToSelect?.Id != null)
				{
					// The list is narrowed to the container's zone alone, so the user cannot pick
					// another one; the next SetDefaultZone call restores the full list.
					Zones = Zones.ToList().Where(z => z.Id == zoneToSelect.Id).ToList();
					SelectedZone = zoneToSelect;
				}
				else if (ParentViewModel.DeliveryProcessModel.Delivery.DestinationZoneId.HasValue)
				{
					zoneToSelect = Zones.FirstOrDefault(z => z.Id == ParentViewModel.DeliveryProcessModel.Delivery.DestinationZoneId.Value);
					if (zoneToSelect != null)
						SelectedZone = zoneToSelect;
				}
				else if (Product != null)
				{
					zoneToSelect = Zones.FirstOrDefault(z => z.Id == Product.DestinationZoneId);
					if (zoneToSelect != null)
						SelectedZone = zoneToSelect;
				}
			}
			catch (Exception e)
			{
				BaseClassAggregatedService.LoggerService.CreateEvent($"Set Destination Zone").AddException(e).LogError();
			}
		}

		/// <summary>
		/// Keeps only Warehouse, Recipient and ProductionTransferZone zones stored as BinsLeftRight
		/// or Snake, sorted by name. It puts a placeholder with a null Id at index 0 and selects
		/// it, replacing the list on every call.
		/// </summary>
		private void SetDefaultZone()
		{
			var zones = new List<ZoneModel>(BaseClassAggregatedService.GlobalStateService.ServerSideZones
				.Where(z => (z.ZoneTypeId == ZoneType.Warehouse || z.ZoneTypeId == ZoneType.Recipient || z.ZoneTypeId == ZoneType.ProductionTransferZone) && (z.StorageTypeInZoneId == StorageTypeInZone.BinsLeftRight || z.StorageTypeInZoneId == StorageTypeInZone.Snake)).OrderBy(z => z.Name).Select(z => new ZoneModel
				{
					Id = z.Id,
					Name = z.Name,
					ZoneTypeId = z.ZoneTypeId,
					StorageTypeInZoneId = z.StorageTypeInZoneId,
				}).ToList());
			zones.Insert(0, new ZoneModel
			{
				Id = null,
				Name = BaseClassAggregatedService.LocalizationService.GetString("delivery_process_select_destination_zone")
			});
			Zones = zones;
			SelectedZone = Zones.First();
		}

		public async Task AddHandler()
		{
			BaseClassAggregatedService.KeyboardService.HideKeyboard();

			// On failure the messages set during validation stay visible and the danger sound
			// plays; nothing is sent.
			if (!ValidateAttributesAndShowErrors())
			{
				BaseClassAggregatedService.AudioService.PlayDangerAlarmShort();
				return;
			}

			await ReceiveProductToStorage();
		}

		private async Task ReceiveProductToStorage()
		{
			// Needs a storage, a positive amount and a product. A zone Id of -1 is accepted only
			// with a location destination, while any other Id passes, including the placeholder's
			// null and a null SelectedZone, whose ?.Id is null.
			if (DestinationStorage != null && AmountInContainer is > 0 && Product != null 
				&& (SelectedZone?.Id == -1 && DestinationStorage.IsLocation == true
				|| SelectedZone?.Id != -1))
			{
				var destinationIsContainer = DestinationStorage.IsLocation == false;

				if (!_isProcessing)
				{
					_isProcessing = true;
					// Attribute values are sent only for tracked attributes, so values of
					// untracked ones never reach the server.
					var result = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new DeliveryReceiveRequest(
						ParentViewModel.DeliveryProcessModel.Delivery.Id,
						Product.ProductId,
						AmountInContainer.Value,
						DestinationStorage.Id,
						destinationIsContainer,
						SelectedZone?.Id,
						TrackExpirationDate ? ExpirationDate : null,
						TrackBatchNumber ? BatchNumber : null,
						TrackManufacturingDate ? ManufacturingDate : null,
						TrackDeliveryNumber
						));

					if (result.Success)
					{
						if (result.ResponseData.IsValid)
						{
							if (result.ResponseData.ReceivedMoreThanOrdered)
							{
								BaseClassAggregatedService.AudioService.PlayInfoAlarmShort();
								BaseClassAggregatedService.NotificationService.NotifyLong(BaseClassAggregatedService.LocalizationService.GetString("delivery_process_received_more_than_ordered"));
							}
							else
							{
								BaseClassAggregatedService.AudioService.PlaySuccessAlarmShort();
							}

							GetView<IDeliveryProcessAddView>()?.ClearProductControl();
							GetView<IDeliveryProcessAddView>()?.ClearStorageControl();
							// In automatic submission the amount stays at the 1 set by
							// WatchAutomaticallySubmitForm.
							if (ParentViewModel.AutomaticallySubmitForm == false)
							{
								AmountInContainer = null;
							}
							ExpirationDate = null;
							BatchNumber = null;
							ManufacturingDate = null;
							ExpirationDateValidationError = null;
							ManufacturingDateValidationError = null;
							BatchNumberValidationError = null;
							BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("delivery_process_add_item_added"));

							if (result.ResponseData.AllProductsReceived)
							{
								OnFinished();
							}
						}
						else
						{
							// Shows the message of the first reason flag that is set; if none is
							// set, only the sound plays.
							BaseClassAggregatedService.AudioService.PlayDangerAlarmShort();
							if (result.ResponseData.ContainerIsInvalidSinceItsUsedInOtherDelivery)
							{
								BaseClassAggregatedService.NotificationService.NotifyLong(BaseClassAggregatedService.LocalizationService.GetString("delivery_process_cannot_receive_on_container_used_in_other_delivery"));
							}
							else if (result.ResponseData.CannotReceiveMoreThanOrdered)
							{
								BaseClassAggregatedService.NotificationService.NotifyLong(BaseClassAggregatedService.LocalizationService.GetString("delivery_process_cannot_receive_more_than_ordered"));
							}
							else if (result.ResponseData.StorageNotUsedInCurrentDelivery)
							{
								BaseClassAggregatedService.NotificationService.NotifyLong(BaseClassAggregatedService.LocalizationService.GetString("delivery_process_correction_storage_not_used_in_delivery"));
							}
							else if (result.ResponseData.ProductNotReceivedOnStorageInCurrentDelivery)
							{
								BaseClassAggregatedService.NotificationService.NotifyLong(BaseClassAggregatedService.LocalizationService.GetString("delivery_process_correction_product_not_received_on_storage"));
							}
						}
					}
					else
					{
						BaseClassAggregatedService.AudioService.PlayDangerAlarmShort();
						// Attribute conflicts get a formatted message, material requirement checks
						// go to the move error handling, and every other code goes through
						// ProcessError.
						if (result.ErrorCode == BusinessLogicErrorCode.ActiveOrdersGroupedByAttribute)
						{
							var conflictMessage = _attributeErrorFormatter.FormatAttributeConflictMessage(result.ErrorDataDictionary);
							BaseClassAggregatedService.NotificationService.NotifyError(string.Empty, conflictMessage);
						}
						else if (result.ErrorCode == BusinessLogicErrorCode.TenantMaterialRequirementUsageMustBeChecked)
						{
							BaseClassAggregatedService.ApiErrorProcessingService.ProcessMoveErrorResponse(result.ErrorCode, result.ErrorDataDictionary);
						}
						else
						{
							ProcessError(result.ErrorCode);
						}
					}
					// Runs after every response once it has been handled. Re-requesting the
					// products updates the parent's DeliveryProducts, whose handlers refresh
					// quantities and the autocomplete list; the container list is requested again
					// only when a container was the destination.
					_isProcessing = false;

					BaseClassAggregatedService.Messenger.Publish(new GetDeliveryProductsRequest(this));
					if (destinationIsContainer) BaseClassAggregatedService.Messenger.Publish(new GetDeliveryContainersRequest(this) { DeliveryId = ParentViewModel.DeliveryProcessModel.Delivery.Id });
				}
			}
		}

		/// <summary>
		/// Two codes get their own handling: no free putaway location shows a message and invokes
		/// InitView if it is set, and an already received delivery refreshes the list and closes
		/// the process. Every other code, null included, goes to ApiErrorProcessingService.
		/// </summary>
		private void ProcessError(BusinessLogicErrorCode? errorCode)
			{
				if (errorCode == BusinessLogicErrorCode.FailedToCreatePutawayNoFreeLocationWasFound)
				{
					BaseClassAggregatedService.NotificationService.NotifyLong(BaseClassAggregatedService.LocalizationService.GetString("delivery_process_cannot_create_putaway_no_free_location"));
					InitView?.Invoke();
					return;
				}
				if (errorCode == BusinessLogicErrorCode.DeliveryAlreadyReceived)
				{
					BaseClassAggregatedService.NotificationService.NotifyLong(BaseClassAggregatedService.LocalizationService.GetString("delivery_process_delivery_is_already_received"));
					BaseClassAggregatedService.Messenger.Publish(new RefreshDeliveryListRequest(this));
					BaseClassAggregatedService.Messenger.Publish(new CloseDeliveryProcess(this));
					return;
				}

				BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(errorCode);
			}
		
		/// <summary>
		/// Fetches the products from the server here instead of using the parent's list. A failed
		/// call goes to ProcessError and no dialog is shown. Example: A at 10 of 10 and B at 8 of
		/// 10 give the differences question followed by one line naming B.
		/// </summary>
		private async Task CompleteHandler()
		{
			var result = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView.GetDeliveryProductsRequest(ParentViewModel.DeliveryProcessModel.Delivery.Id));
			var deliveryProducts = new List<GetDeliveryProductsResponse.DeliveryProductModel>();
			if (result.Success)
			{
				deliveryProducts = result.ResponseData.Products;
			}
			else
			{
				ProcessError(result.ErrorCode);
				return;
			}
			var productsWithDifference = deliveryProducts.Where(p => p.QuantityReceived != p.QuantityOrdered).ToList();

			var question = string.Empty;
			if (productsWithDifference.Any())
			{
                var messageText = new System.Text.StringBuilder(BaseClassAggregatedService.LocalizationService.GetString("delivery_process_complete_with_differences_question"));
                messageText.AppendLine();
                foreach (var product in productsWithDifference)
				{
                    messageText.AppendLine(product.ProductDisplayName);
                }
				question = messageText.ToString();
			}

			await ShowCompleteDeliveryDialog(question);
		}

		/// <summary>
		/// Hides the keyboard and asks for the process to close, without any server call.
		/// </summary>
		private void CancelHanlder()
		{
			BaseClassAggregatedService.KeyboardService.HideKeyboard();
			BaseClassAggregatedService.Messenger.Publish(new CloseDeliveryProcess(this));
		}

		private bool _isDestinationStorageIsContainer;
		private Guid _ownerId;
		private string _productText;
		private string _productAmountText;
		private bool? _productValid;
		private string _tags;
		private string _productCode;
		private int? _amountInContainer;
		private DeliveryProductModel _product;
		private StorageFullModel _destinationStorage;
		private MvxObservableCollection<ProductAutocompleteItemModel> _productsCache;
		private ProductAutocompleteItemModel _selectedProductSearchItem;
		private ICommand _cancel;
		private ICommand _add;
		private ICommand _complete;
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

		#endregion
	}
}
