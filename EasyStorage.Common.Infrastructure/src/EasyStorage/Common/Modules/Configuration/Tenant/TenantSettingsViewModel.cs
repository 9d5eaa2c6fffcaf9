/*
 * Defines the serializable shape of per-tenant warehouse settings: one root object whose
 * properties each hold a nested section model, plus small helper types and enums those sections
 * share. Instances are built with default constructors and property setters, so a property
 * initializer supplies the value whenever stored JSON omits that key, while properties without an
 * initializer stay null. Newtonsoft.Json attributes keep a computed zone lookup out of the
 * serialized form and send a nullable sale-type id through a custom converter. Only the pick and
 * dispatch sections hold logic, and the default objects they build are never added to the stored
 * lists.
 */
using EasyStorage.Common.Infrastructure.Encryption;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Infrastructure.Json;
using EasyStorage.Common.Modules.OperatorTask;
using EasyStorage.Common.Modules.Sale;
using EasyStorage.Common.Modules.Sale.MultiPick;
using EasyStorage.Common.Modules.Stock.MeasurementUnit;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EasyStorage.Common.Modules.Configuration.Tenant;

/// <summary>
/// No section property below has an initializer, so a new instance, or a stored document missing a
/// section, leaves that section null; callers must check the section before reading into it, for
/// example PickSettings before PickSettings.SaleTypesPickAlgorithmSettings.
/// </summary>
public class TenantSettingsViewModel
{
    public DeliverySettingsModel DeliverySettings { get; set; }

    public ReplenishSettingsModel ReplenishSettings { get; set; }

    public SaleSettingsModel SaleSettings { get; set; }

    public MobileSettingsModel MobileSettings { get; set; }

    public MoveSettingsModel MoveSettings { get; set; }

    public PickSettingsModel PickSettings { get; set; }

    public MultiPickSettingsModel MultiPickSettings { get; set; }

    public InventorySettingsModel InventorySettings { get; set; }

    public ControlSettingsModel ControlSettings { get; set; }

    public ProductsSettingsModel ProductSettings { get; set; }

    public StocktakeSettingsModel StocktakeSettings { get; set; }

    public DispatchSettingsModel DispatchSettings { get; set; }

    public OtherSettingsModel OtherSettings { get; set; }

    public PrintSettingsModel PrintSettings { get; set; }

    public IntegrationSettingsModel IntegrationSettings { get; set; }

    /// <summary>
    /// No initializer, so this list is null unless it is set or present in the stored JSON.
    /// </summary>
    public List<string> CarriersCountryCodes { get; set; }

    public string TenantCountryIsoCode { get; set; }

    public string TenantTimeZone { get; set; }

    public string TenantTimeZoneIANA { get; set; }

    public string ImageSquareUrl { get; set; }

    public string ImageRectangleUrl { get; set; }

    public string CssUrl { get; set; }

    public string TenantDefaultCulture { get; set; }

    /// <summary>
    /// Both unit ids are nullable and stay null when nothing is configured; no default id is
    /// supplied here.
    /// </summary>
    public int? CreateContainerDefaultUnitId { get; set; }

    public int? CreateContainerDefaultUnitTypeId { get; set; }

    /// <summary>
    /// The object's own webhook list starts empty, but this property itself still starts null like
    /// the sections above.
    /// </summary>
    public TemporaryFeaturesDataModel TemporaryFeatures { get; set; }

    /// <summary>
    /// ControlZoneId is the value that distinguishes entries in
    /// ControlSettingsModel.ControlZoneSettings; nothing here enforces that ids are unique.
    /// </summary>
    public class ControlZoneSettingsModel
    {
        public int ControlZoneId { get; set; }

        /// <summary>
        /// Defaults to true, and because the serializer only sets keys it finds, stored settings
        /// that omit this key still read back as true.
        /// </summary>
        public bool MultiPickShowSaleDetailsAfterSaleControlIsFinished { get; set; } = true;

        public Guid? LocationIdToMoveProductsFromCancelledSalesAfterControl { get; set; }

        public string PrinterName { get; set; }

        public string PrinterId { get; set; }

        public bool MultiPickControlControlOneSaleAtTheTime { get; set; }
    }

    public class TenantSettingsPickAlgorithmSettings
    {
        /// <summary>
        /// The doubled name is needed: inside this namespace a bare OperatorTask resolves to the
        /// sibling namespace EasyStorage.Common.Modules.OperatorTask, so the second part names the
        /// OperatorTask type within it, which holds the nested PickAlgorithmType.
        /// </summary>
        public OperatorTask.OperatorTask.PickAlgorithmType PickAlgorithmType { get; set; }

        public bool IncludeStorageZones { get; set; }

        public bool GeneratePickMoveWholeContainerTasksIfPossible { get; set; } = true;

        public bool GenerateOnlyPickMoveWholeContainerTasksFromStorageZone { get; set; }

        /// <summary>
        /// Cache behind ZonePrioritiesDict; JsonIgnore keeps it out of serialization, so
        /// ZonePriorities remains the only persisted form.
        /// </summary>
        [JsonIgnore]
        private IDictionary<int, ZonePriorityModel> _zonePrioritiesDict;

        /// <summary>
        /// Reassigning or editing this list after ZonePrioritiesDict has been read does not refresh
        /// the cached dictionary.
        /// </summary>
        public List<ZonePriorityModel> ZonePriorities { get; set; } = new List<ZonePriorityModel>();

        /// <summary>
        /// Built on first read and cached, keyed by ZoneId: priorities for zones 3 and 7 give a
        /// two-entry dictionary. A null list yields an empty dictionary that is cached as well, and
        /// two entries sharing a ZoneId make ToDictionary throw an ArgumentException on that first
        /// read.
        /// </summary>
        [JsonIgnore]
        public IDictionary<int, ZonePriorityModel> ZonePrioritiesDict => _zonePrioritiesDict ??= ZonePriorities?.ToDictionary(z => z.ZoneId) ?? new Dictionary<int, ZonePriorityModel>();
    }

    public class TenantSettingsPickSettings
    {
        /// <summary>
        /// This instance property starts at the enum's zero value, not at
        /// PickSettingsModel.DefaultPickAlgorithmType; only the fallback built in
        /// GetPickSettingsBySaleTypeId copies that default in.
        /// </summary>
        public OperatorTask.OperatorTask.PickAlgorithmType DefaultPickAlgorithmType { get; set; }

        public bool PerItemProductScanRequired { get; set; }

        /// <summary>
        /// One entry per PickAlgorithmType is expected; nothing here prevents two entries for the
        /// same type.
        /// </summary>
        public List<TenantSettingsPickAlgorithmSettings> PickAlgorithmSettings { get; set; } = new List<TenantSettingsPickAlgorithmSettings>();
    }

    public class TenantSettingsSaleTypePickSettings : TenantSettingsPickSettings
    {
        /// <summary>
        /// Serialized through NullableGuidConverter; null is a valid key, and
        /// GetPickSettingsBySaleTypeId(null) returns the entry whose SaleTypeId is null.
        /// </summary>
        [JsonConverter(typeof(NullableGuidConverter))]
        public Guid? SaleTypeId { get; set; }
    }

    public class TenantSettingsSaleTypeSpecificDispatchSettings
    {
        /// <summary>
        /// Non-nullable, unlike the pick counterpart, so every dispatch entry is tied to one sale
        /// type.
        /// </summary>
        public Guid SaleTypeId { get; set; }

        /// <summary>
        /// Matches the true value GetDefaultTypeSpecificDispatchSetting sets, so an entry stored
        /// without this key behaves like a built default.
        /// </summary>
        public bool ClearContainerAfterDispatch { get; set; } = true;
    }

    public class ZonePriorityModel
    {
        public int ZoneId { get; set; }

        /// <summary>
        /// Starts at 0 on a new instance or when absent from JSON; DefaultPriority is never applied
        /// automatically.
        /// </summary>
        public int Priority { get; set; }

        /// <summary>
        /// Static and computed, so the serializer neither writes nor reads it, and it is the same
        /// for every tenant.
        /// </summary>
        public static int DefaultPriority => 5;

        public bool AllocateFromZone { get; set; } = true;
    }

    public class ProductsSettingsModel
    {
        public List<string> ProductDisplayParts { get; set; }

        public int? DefaultProductZoneId { get; set; }
    }

    public class ReplenishSettingsModel
    {
        /// <summary>
        /// Starts at Quick rather than the enum's zero value, and stored JSON without this key
        /// keeps Quick.
        /// </summary>
        public OperatorTask.OperatorTask.ReplenishAlgorithmType AlgorithmType { get; set; } = OperatorTask.OperatorTask.ReplenishAlgorithmType.Quick;

        public bool AutoTypeLocationInReplenishmentTask { get; set; }

        public bool AutomaticallyGenerateReplenishmentTasks { get; set; }

        /// <summary>
        /// Kept as a plain string; nothing here parses or checks the expression.
        /// </summary>
        public string AutomaticallyGenerateReplenishmentTasksCronExpression { get; set; }

        /// <summary>
        /// The defaults of 100 and 1 apply only when the keys are absent; neither value is
        /// range-checked here.
        /// </summary>
        public int MaxNumberOfProductsInReplenishmentBatch { get; set; } = 100;

        public int BatchesToGenerateAtOnceCount { get; set; } = 1;

        /// <summary>
        /// Unlike TenantSettingsPickAlgorithmSettings.ZonePriorities, this list has no initializer
        /// and no dictionary helper, so it may be null and has to be searched directly.
        /// </summary>
        public List<ZonePriorityModel> ZonePriorities { get; set; }

        public bool GenerateReplenishMoveWholeContainerTasksIfPossible { get; set; }
    }

    public class DeliverySettingsModel
    {
        public bool AllowReceiveOnlyOnContainersNotUsedInOtherDelivery { get; set; }

        public bool DeliveryReceiveMoreThanOrderedIsAllowed { get; set; }

        public bool DeliveryCreatePutAwayTasksOnReceive { get; set; }

        public bool DeliveryCreatePutAwayTasksOnReceivePreferEmptyLocations { get; set; }

        public bool DeliveryReleaseAllContainersOnDeliveryComplete { get; set; }

        public bool DeliveryAllowReceiveOnlyOnContainersInReceiveZones { get; set; }

        public bool RefreshPendingPutAwayTasksOnCompleteOneOfThem { get; set; }

        public bool AutomaticallySetDeliveryReconciledWhenNoDifferentQuantityReceived { get; set; }

        /// <summary>
        /// Both purchase-creation options default to true and stay on unless stored JSON sets them
        /// to false.
        /// </summary>
        public bool DeliveryCreateDeliveryOnPurchaseCreation { get; set; } = true;

        public bool DeliveryCopyCommentFromPurchaseToDeliveryOnPurchaseCreation { get; set; } = true;

        public string DeliveryProductTemplate { get; set; }
    }

    public class SaleSettingsModel
    {
        public bool CreatePickTaskOnSale { get; set; }
    }

    public class MoveSettingsModel
    {
        public bool AllowToMoveProductToDispatchZone { get; set; }

        public bool AllowToMoveBasketToAllBwyZone { get; set; }

        public bool AllowMovesBetweenOwners { get; set; }

        public bool RemoveSourceContainerAfterMovementToAnotherContainer { get; set; }

        public bool RemoveSourceContainerAfterMovementToShelfLocation { get; set; }

        /// <summary>
        /// Generate remove simple container source location task after moving last product from source container, is disabled when adding container is disabled.
        /// </summary>
        public bool RemoveEmptySourceContainerAfterLastProductMovement { get; set; }
    }

    public class PickSettingsModel
    {
        /// <summary>
        /// Static, so it is not serialized and cannot differ per tenant;
        /// GetPickSettingsBySaleTypeId copies it into the fallback it builds.
        /// </summary>
        public static OperatorTask.OperatorTask.PickAlgorithmType DefaultPickAlgorithmType => OperatorTask.OperatorTask.PickAlgorithmType.Compact;

        /// <summary>
        /// No initializer, so null unless stored; GetPickSettingsBySaleTypeId never consults it.
        /// </summary>
        public TenantSettingsPickSettings MultiPickAlgorithmSettings { get; set; }

        /// <summary>
        /// Precondition for GetPickSettingsBySaleTypeId: this list has no initializer and must be
        /// non-null, because FirstOrDefault throws ArgumentNullException on a null source.
        /// </summary>
        public List<TenantSettingsSaleTypePickSettings> SaleTypesPickAlgorithmSettings { get; set; }

        /// <summary>
        /// Generate MOVE BASKET scan package caption task after finishing PICK scan package caption task on PICK FORM.
        /// </summary>
        public bool PickMovePickBasketToDispatchZoneAutomaticallyAfterFinish { get; set; }

        /// <summary>
        /// Generate remove simple container source location task after picking all products in source container, is disabled when adding container is disabled.
        /// </summary>
        public bool RemoveEmptySourceContainerAfterPick { get; set; }

        /// <summary>
        /// Automatically change source location in pick product, pick package
        /// and pick whole container tasks to storage location from generated pick tasks.
        /// </summary>
        public bool AutoFillSourceStorageInPickWholeContainerTask { get; set; }

        /// <summary>
        /// Number of pick task for one sub group in pick
        /// off flood and pick off strong pallet algorithms.
        /// </summary>
        public int PickTasksSubGroupsNumberOfTasksPerSubGroup { get; set; } = 10;

        /// <summary>
        /// Returns the first entry whose SaleTypeId equals saleTypeId under nullable equality, so
        /// null matches an entry with a null id. With entries for types A and null, asking for A
        /// returns A's entry, asking for null returns the null entry, and asking for B falls
        /// through to a new default object.
        /// </summary>
        public TenantSettingsPickSettings GetPickSettingsBySaleTypeId(Guid? saleTypeId)
        {
            var pickSettings = SaleTypesPickAlgorithmSettings
                .FirstOrDefault(
                    s => s.SaleTypeId == saleTypeId
                );

            // On a miss a fresh fallback is built on every call and never added to
            // SaleTypesPickAlgorithmSettings, so edits to it are lost. It gets one algorithm entry
            // per item AsDictionaryOfEnums returns, with only PickAlgorithmType set, so each keeps
            // its initializer defaults: GeneratePickMoveWholeContainerTasksIfPossible true, the
            // other flags false, and empty ZonePriorities.
            pickSettings ??= new TenantSettingsSaleTypePickSettings
            {
                SaleTypeId = saleTypeId,
                DefaultPickAlgorithmType = DefaultPickAlgorithmType,
                PickAlgorithmSettings = typeof(OperatorTask.OperatorTask.PickAlgorithmType)
                    .AsDictionaryOfEnums<OperatorTask.OperatorTask.PickAlgorithmType>()
                    .Select(
                        e => new TenantSettingsPickAlgorithmSettings
                        {
                            PickAlgorithmType = e.Value
                        }
                    )
                .ToList()
            };

            // The return type is the base class, so a caller reaches SaleTypeId only by casting.
            return pickSettings;
        }
    }

    public class MultiPickSettingsModel
    {
        public bool MultiPickEnabled { get; set; }

        public bool GroupByProduct { get; set; }

        /// <summary>
        /// Default group name with double-brace placeholders for type, date, sale count and a
        /// random identifier, the date shown as year-month-day hours:minutes:seconds; a group of 12
        /// sales gets a name ending in _12. followed by the identifier.
        /// </summary>
        public string GroupNameDefaultTemplate { get; set; } = "{{ MultiPick.Type }}_{{ MultiPick.Date | date: \"%Y-%m-%d %H:%M:%S\" }}_{{ MultiPick.NumberOfSales }}.{{ MultiPick.RandomIdentifier }}";

        public MultiPickType Type { get; set; }

        /// <summary>
        /// Sale and product-line bounds default to 1 through 100; nothing here checks that a
        /// minimum stays at or below its maximum.
        /// </summary>
        public int MinSalesInGroup { get; set; } = 1;

        public int MaxSalesInGroup { get; set; } = 100;

        public int MinProductLinesInGroup { get; set; } = 1;

        public int MaxProductLinesInGroup { get; set; } = 100;

        public int MaxGroupsCount { get; set; } = 999;

        public int GroupPriority { get; set; } = 5;

        /// <summary>
        /// Only the two unit ids are preset; width, height, depth and weight stay null until
        /// configured, so each can be absent on its own.
        /// </summary>
        public CartModel Cart { get; set; } = new()
        {
            Depth = null,
            Height = null,
            Width = null,
            SizeMeasurementUnitId = MeasurementUnits.SizeMillimetre.Id,
            Weight = null,
            WeightMeasurementUnitId = MeasurementUnits.WeightKilogram.Id
        };

        public class CartModel
        {
            public decimal? Width { get; set; }

            public decimal? Height { get; set; }

            public decimal? Depth { get; set; }

            public int SizeMeasurementUnitId { get; set; }

            public decimal? Weight { get; set; }

            public int WeightMeasurementUnitId { get; set; }
        }
    }

    /// <summary>
    /// Has no members and serializes as an empty object.
    /// </summary>
    public class InventorySettingsModel
    {
    }

    public class StocktakeSettingsModel
    {
        public bool PickCreateStocktakeIfPickedLessThanInSpecificInTask { get; set; }
    }

    public class ControlSettingsModel
    {
        public bool PrintCompletedContainerReport { get; set; }

        /// <summary>
        /// No initializer, so may be null, whereas ControlProfiles below starts as an empty list.
        /// </summary>
        public List<ControlZoneSettingsModel> ControlZoneSettings { get; set; }

        public List<ControlProfile> ControlProfiles { get; set; } = new List<ControlProfile>();

        public bool SingleSaleAutomaticallySubmitForm { get; set; }

        public bool MultiPickAutomaticallySubmitForm { get; set; }

        public string ControlSaleHeaderTemplate { get; set; }

        /// <summary>
        /// Every nested object is created by its initializer and exposed through init accessors, so
        /// a path such as Sale.Number or Receiver.Country.Name reaches a non-null object unless an
        /// object initializer replaces one with null; values can only be assigned while the object
        /// is being created.
        /// </summary>
        public class SaleControlHeaderTemplateModel
        {
            public SaleModel Sale { get; init; } = new SaleModel();

            public CustomerModel Receiver { get; init; } = new CustomerModel();

            public CarrierModel Carrier { get; init; } = new CarrierModel();

            public LocationModel Location { get; init; } = new LocationModel();

            public ContainerModel Container { get; init; } = new ContainerModel();

            public ControlModel Control { get; init; } = new ControlModel();

            public SettingsModel Settings { get; init; } = new SettingsModel();

            public class SaleModel
            {
                public Guid Id { get; init; }

                public string Number { get; init; }

                public string ReferenceNumber { get; init; }

                public string StateName { get; init; }

                public string Comment { get; init; }

                public string SourceName { get; init; }

                /// <summary>
                /// Non-nullable, so it reads 0 when not supplied.
                /// </summary>
                public decimal ProductsWeight { get; init; }

                public List<string> Tags { get; init; } = new List<string>();

                /// <summary>
                /// Values are typed as object, so their concrete types depend on whoever fills the
                /// dictionary.
                /// </summary>
                public Dictionary<string, object> AdditionalFields { get; init; } = new Dictionary<string, object>();
            }

            public class CustomerModel
            {
                public string Name { get; init; }

                public string Phone { get; init; }

                public CountryModel Country { get; init; } = new CountryModel();
            }

            public class CountryModel
            {
                public string Name { get; init; }
            }

            public class CarrierModel
            {
                public string Name { get; init; }
            }

            public class LocationModel
            {
                public string Barcode { get; init; }
            }

            public class ContainerModel
            {
                public string Barcode { get; init; }
            }

            public class ControlModel
            {
                public int ControlledQuantity { get; init; }
            }

            public class SettingsModel
            {
                public bool AllowDispatchWithMissingProducts { get; init; }

                public string SingleProductDefaultConsumablePackageName { get; init; }
            }
        }
    }

    public class ControlProfile
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public bool EnableConfirmOrderControlCompletion { get; set; }

        /// <summary>
        /// If true, dispatch package contents will be saved in operator task details when dispatching a sale.
        /// </summary>
        public bool TrackDispatchPackageContents { get; set; }
    }

    public class MobileSettingsModel
    {
        /// <summary>
        /// None of the mobile sub-sections has an initializer; each is null until set or read from
        /// JSON.
        /// </summary>
        public MobileDeliverySettingsModel DeliverySettings { get; set; }

        public MobileOperatorTaskSettingsModel OperatorTaskSettings { get; set; }

        public MobileOperatorTaskFilterModel OperatorTaskFilterSettings { get; set; }

        public MobileControlSettingsModel ControlSettings { get; set; }

        public MobileProductSettingsModel ProductSettings { get; set; }

        public MobilePickSettingsModel PickSettings { get; set; }

        public MobileMultiPickSettingsModel MultiPickSettings { get; set; }

        public MobileStocktakeSettingsModel StocktakeSettings { get; set; }

        /// <summary>
        /// No initializer, so it takes the enum's zero value when the key is absent.
        /// </summary>
        public UserDeviceSettingsStorageType UserDeviceSettingsStorageType { get; set; }

        public MobileConvertSettingsModel ConvertSettings { get; set; }
    }

    public class MobileConvertSettingsModel
    {
        public bool Enabled { get; set; }
    }

    public class MobileControlSettingsModel
    {
        /// <summary>
        /// Enable or disable automated document printing related to control process.
        /// </summary>
        public bool PrintSaleWaybill { get; set; }

        /// <summary>
        /// Finish control task if there are no more products to control.
        /// </summary>
        public bool FinishControlWhenAllProductsAreControlled { get; set; }

        /// <summary>
        /// Show a information on whether all the goods from the shipment have been picked after completing the shipment inspection.
        /// </summary>
        public bool SingleSaleShowWaybillInfoAfterControl { get; set; } = true;

        /// <summary>
        /// If false container control won't be possible.
        /// </summary>
        public bool AllowToControlByContainer { get; set; }

        /// <summary>
        /// If false product control won't be possible.
        /// </summary>
        public bool AllowToControlByProduct { get; set; }

        /// <summary>
        /// Default control type for single sales. If AllowToControlByContainer or AllowToControlByProduct
        /// is disabled that value will be ignored.
        /// </summary>
        public Control.Control.ControlType SingleSaleDefaultControlType { get; set; }

        /// <summary>
        /// Go back to products list after product confirmation.
        /// </summary>
        public bool GoBackToProductsListAfterProductConfirmation { get; set; }

        /// <summary>
        /// Do not allow to control group where is at least one order with only one product.
        /// Multipick Ppp algorithm.
        /// </summary>
        public bool DoNotAllowControlOnMultipleControlZonesForGroupWithOnlySinglePieceSales { get; set; }

        /// <summary>
        /// Do not allow to control group where is at least one order with more than one product.
        /// Multipick Ppp algorithm.
        /// </summary>
        public bool DoNotAllowControlOnMultipleControlZonesForGroupWithManyPieceSales { get; set; }
    }

    public class MobileProductSettingsModel
    {
        /// <summary>
        /// All seven product options here default to true, so every search field stays enabled
        /// unless a key is stored as false.
        /// </summary>
        public bool ConfirmProductMovementAutomaticallyInMoveProductFormOnMobile { get; set; } = true;

        public bool AutoCompleteProductAmountOnMobileMoveProduct { get; set; } = true;

        public bool ProductAutocompleteTextFromTheStart { get; set; } = true;

        public bool ProductAutocompleteTextSearchBySku { get; set; } = true;

        public bool ProductAutocompleteTextSearchByBarcode { get; set; } = true;

        public bool ProductAutocompleteTextSearchByReference { get; set; } = true;

        public bool ProductAutocompleteTextSearchByName { get; set; } = true;

        /// <summary>
        /// Automatically put format when entering data in the Unit field.
        /// </summary>
        public bool AutomaticallySubmitFormOnMoveUnit { get; set; }

        /// <summary>
        /// Automatically put format when entering data in the Product field.
        /// </summary>
        public bool AutomaticallySubmitFormOnMoveProduct { get; set; }
        /// <summary>
        /// Automatically put format when entering data in the Product state field.
        /// </summary>
        public bool AutomaticallySubmitFormOnChangeProductState { get; set; }
    }

    public class MobilePickSettingsModel
    {
        public bool PickAutoTypeProductSkuInPickForm { get; set; }

        public bool PickAutoTypeProductSkuInPickFormWhenProductHasNoBarcode { get; set; }

        public bool PickAutoTypeProductSkuInPickFormWhenProductHasNoBarcodeOnPackage { get; set; }

        public bool PickAutoTypeLocationInPickForm { get; set; }

        public bool PickAutoTypeContainerInPickFormForMultiPickPP { get; set; }

        public bool ShowProductImageOnPickForm { get; set; }
    }

    public class MobileMultiPickSettingsModel
    {
        /// <summary>
        /// These defaults of 2 and 100 are separate from MultiPickSettingsModel's MinSalesInGroup
        /// and MaxSalesInGroup; nothing links or compares the two pairs.
        /// </summary>
        public int SalesMinQuantityForMultiGroup { get; set; } = 2;

        public int SalesMaxQuantityForMultiGroup { get; set; } = 100;
    }

    public class MobileStocktakeSettingsModel
    {
        /// <summary>
        /// If true stocktake will be automatically saved after entering a new quantity.
        /// </summary>
        public bool AutomaticallySubmitForm { get; set; }

        /// <summary>
        /// If true stocktake will be confirmed after entering a new quantity (only when stocktake is consistent with system data)
        /// AutomaticallySubmitForm setting have to be enabled (true) for this setting.
        /// </summary>
        public bool AutoConfirmOnlyConsistentStocktakes { get; set; }

        /// <summary>
        /// Defaults to true, while the two stocktake options above default to false.
        /// </summary>
        public bool ConfirmStocktakeFromWeb { get; set; } = true;
    }

    public class MobileDeliverySettingsModel
    {
        public bool AutoCompleteProductAmount { get; set; }

        /// <summary>
        /// If true delivery task will be automatically saved after entering new quantity.
        /// </summary>
        public bool AutomaticallySubmitForm { get; set; }
    }

    public class MobileOperatorTaskSettingsModel
    {
        /// <summary>
        /// Indicate whether mobile client should highlight that the task group has been accepted by another
        /// or if he should just ignore it.
        /// </summary>
        public bool MarkTaskGroupAfterOtherUserOpensIt { get; set; }
    }

    public class MobileOperatorTaskFilterModel
    {
        public bool ShowAllocatedSales { get; set; } = true;

        public bool ShowPartiallyAllocatedSales { get; set; }

        /// <summary>
        /// Show tasks from oldest to earliest - true or earliest to oldest - false.
        /// Used only in mobile to set filter on operator task list screen.
        /// </summary>
        public bool ShowTasksFromOldestToEarliest { get; set; }

        /// <summary>
        /// Creation is declared first, so it is the zero value this property takes when the key is
        /// absent.
        /// </summary>
        public TasksSortingDateType TasksSortingDateType { get; set; }
    }

    public enum TasksSortingDateType
    {
        /// <summary>
        /// Sort tasks by task creation date.
        /// </summary>
        Creation,

        /// <summary>
        /// Sort tasks by sale date.
        /// </summary>
        Sale,

        /// <summary>
        /// Named by the mobile client, which then sorts single-sale groups by sale date.
        /// </summary>
        OrderLoadDate
    }

    public class DispatchSettingsModel
    {
        /// <summary>
        /// Both zone ids are non-nullable ints and read 0 when not set.
        /// </summary>
        public int DispatchZoneForFullSaleId { get; set; }

        public int DispatchZoneForInCompleteSaleId { get; set; }

        /// <summary>
        /// Indicate if sales required to dispatch should be automatically dispatched.
        /// </summary>
        public bool AutomaticallyDispatchSales { get; set; }

        /// <summary>
        /// How long task should be unassigned to mark that task as opened (or not touched) in minutes.
        /// </summary>
        public int AutomaticallyDispatchSalesAfterNumberOfMinutes { get; set; }

        /// <summary>
        /// Indicate if sales should be automatically dispatched only when they reach
        /// verified state and all products as verified too.
        /// </summary>
        public bool AutomaticallyDispatchOnlySalesInFullVerifiedState { get; set; }

        /// <summary>
        /// Only adding containers is enabled.
        /// </summary>
        public Guid? LocationIdToMoveEmptyPersistentContainers { get; set; }

        /// <summary>
        /// Always create move task for each basket to DispatchZoneForInCompleteSaleId.
        /// </summary>
        public bool ForCompleteSalesWithMoreThanOneBasketAlwaysCreatePickMoveBasketTasksToDispatchZoneForInCompleteSaleId { get; set; }

        /// <summary>
        /// Starts empty; nothing enforces one entry per SaleTypeId.
        /// </summary>
        public List<TenantSettingsSaleTypeSpecificDispatchSettings> SaleTypesSpecificDispatchSettings { get; set; } = new List<TenantSettingsSaleTypeSpecificDispatchSettings>();

        /// <summary>
        /// Builds a new entry for saleTypeId without searching SaleTypesSpecificDispatchSettings
        /// and without adding to it, so any stored entry for that id is ignored; the result always
        /// has ClearContainerAfterDispatch true.
        /// </summary>
        public TenantSettingsSaleTypeSpecificDispatchSettings GetDefaultTypeSpecificDispatchSetting(Guid saleTypeId)
        {
            return new()
            {
                SaleTypeId = saleTypeId,
                ClearContainerAfterDispatch = true
            };
        }

        /// <summary>
        /// A plain string like the replenishment cron setting; nothing here parses or checks it.
        /// </summary>
        public string AutomaticallyDispatchSalesCronExpression { get; set; }

        public List<string> CashOnDeliveryPossibleValues { get; set; } = new List<string>();
    }

    public class OtherSettingsModel
    {
        public int? DefaultUnitTypeId { get; set; }

        public Guid? DefaultLocationId { get; set; }

        /// <summary>
        /// Support for smooth implementation of two-factor authentication for all users.
        /// </summary>
        public int TwoFactorAuthenticationDeadlineDays { get; set; } = 7;
    }

    public class PrintSettingsModel
    {
        public string DefaultPrinterId { get; set; }

        /// <summary>
        /// Typed as EncryptedString rather than string; how the key is held is up to that type.
        /// </summary>
        public EncryptedString PrintNodeApiKey { get; set; }
    }

    public class IntegrationSettingsModel
    {
        /// <summary>
        /// No initializer, so null unless set.
        /// </summary>
        public List<ProductMeasurementUnit> ProductMeasurementUnitPossibleValues { get; set; }
    }

    public class ProductMeasurementUnit
    {
        public int MeasurementUnitId { get; set; }

        public string MeasurementUnitName { get; set; }

        /// <summary>
        /// A single string per measurement unit; its format is not defined here.
        /// </summary>
        public string PossibleValues { get; set; }
    }

    public class TemporaryFeaturesDataModel
    {
        /// <summary>
        /// Starts empty, so a new TemporaryFeaturesDataModel holds no webhook entries until some
        /// are added.
        /// </summary>
        public List<CompletePickTaskWebhook> CompletePickTaskWebhooks { get; set; } = new List<CompletePickTaskWebhook>();
    }

    public class CompletePickTaskWebhook
    {
        /// <summary>
        /// Sale.ImportSourceReference is used to find configuration, if value is not null only ImportSourceReference with specified value will trigger webhook.
        /// </summary>
        public string SaleImportSourceReference { get; set; }

        /// <summary>
        /// Sale.ImportSourceType is used to find configuration, if value is not null only ImportSourceType with specified value will trigger webhook.
        /// </summary>
        public string SaleImportSourceType { get; set; }

        /// <summary>
        /// Kept as a plain string; nothing here checks that it is a well-formed URL.
        /// </summary>
        public string WebhookUrl { get; set; }
    }
}
