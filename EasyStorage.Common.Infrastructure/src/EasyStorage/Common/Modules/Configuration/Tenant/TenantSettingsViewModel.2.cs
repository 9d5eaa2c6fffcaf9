/*
 * Holds one tenant's configuration as a tree of plain settings classes nested in
 * TenantSettingsViewModel, grouped by warehouse area (delivery, replenishment, moves, pick,
 * multi-pick, control, dispatch, mobile, printing, integration) next to tenant-wide values such as
 * country, time zones, culture and styling URLs. Most members are auto-properties whose
 * initializers supply the defaults an instance has until a caller or a JSON deserializer assigns
 * something else. Little logic exists: ZonePrioritiesDict builds and caches a zone-id lookup from
 * its list, and GetPickSettingsBySaleTypeId and GetDefaultTypeSpecificDispatchSetting build
 * fallback objects on each call.
 */
using EasyStorage.Common.Infrastructure.Encryption;
using EasyStorage.Common.Infrastructure.Enum;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Infrastructure.Json;
using EasyStorage.Common.Modules.Control;
using EasyStorage.Common.Modules.Control.Profile;
using EasyStorage.Common.Modules.OperatorTask;
using EasyStorage.Common.Modules.Sale;
using EasyStorage.Common.Modules.Sale.MultiPick;
using EasyStorage.Common.Modules.Stock.MeasurementUnit;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using static EasyStorage.Common.Modules.OperatorTask.OperatorTask;

namespace EasyStorage.Common.Modules.Configuration.Tenant
{
    public class TenantSettingsViewModel
    {
        #region Models
        #region Control
        /// <summary>
        /// Settings for one control zone, matched by ControlZoneId; instances are held in
        /// ControlSettingsModel.ControlZoneSettings, which has no initializer and so is null until
        /// assigned.
        /// </summary>
        public class ControlZoneSettingsModel
        {
            public int ControlZoneId { get; set; }
            public Guid? LocationIdToMoveProductsFromCancelledSalesAfterControl { get; set; }
            public string PrinterName { get; set; }
            public string PrinterId { get; set; }
            public bool MultiPickControlControlOneSaleAtTheTime { get; set; }
            /// <summary>
            /// Starts as true, unlike the other flag in this class, which starts as false.
            /// </summary>
            public bool MultiPickShowSaleDetailsAfterSaleControlIsFinished { get; set; } = true;
        }

        #endregion

        #region Pick

        /// <summary>
        /// Options for a single PickAlgorithmType. ZonePriorities is the serialized form, and
        /// ZonePrioritiesDict is a lookup derived from it at run time.
        /// </summary>
        public class TenantSettingsPickAlgorithmSettings
        {
            public PickAlgorithmType PickAlgorithmType { get; set; }
            public bool IncludeStorageZones { get; set; }
            public bool GenerateOnlyPickMoveWholeContainerTasksFromStorageZone { get; set; }

            /// <summary>
            /// Cache behind ZonePrioritiesDict, excluded from JSON. Once built it is kept, so
            /// replacing or editing ZonePriorities after the first read of ZonePrioritiesDict
            /// leaves the lookup unchanged.
            /// </summary>
            [JsonIgnore]
            private IDictionary<int, ZonePriorityModel> _zonePrioritiesDict;
            /// <summary>
            /// Built on first read by keying ZonePriorities on ZoneId: entries with ZoneId 3 and 7
            /// give keys 3 and 7. A null list gives an empty dictionary, which is then cached too.
            /// Two entries with the same ZoneId make ToDictionary throw an ArgumentException.
            /// </summary>
            [JsonIgnore]
            public IDictionary<int, ZonePriorityModel> ZonePrioritiesDict => _zonePrioritiesDict ??= ZonePriorities?.ToDictionary(z => z.ZoneId) ?? [];
            public bool GeneratePickMoveWholeContainerTasksIfPossible { get; set; } = true;
            /// <summary>
            /// Starts as an empty list, so ZonePrioritiesDict reads it without a null check on a
            /// fresh instance.
            /// </summary>
            public List<ZonePriorityModel> ZonePriorities { get; set; } = [];
        }

        /// <summary>
        /// Pick options shared by several algorithms: which algorithm is the default, whether each
        /// item must be scanned, and one settings entry per algorithm.
        /// </summary>
        public class TenantSettingsPickSettings
        {
            public PickAlgorithmType DefaultPickAlgorithmType { get; set; }
            public bool PerItemProductScanRequired { get; set; }
            public List<TenantSettingsPickAlgorithmSettings> PickAlgorithmSettings { get; set; } = [];
        }

        /// <summary>
        /// Pick options bound to one sale type. GetPickSettingsBySaleTypeId selects among these by
        /// SaleTypeId.
        /// </summary>
        public class TenantSettingsSaleTypePickSettings : TenantSettingsPickSettings
        {
            /// <summary>
            /// Serialized through NullableGuidConverter. A null SaleTypeId is a valid key: a lookup
            /// with a null id matches it.
            /// </summary>
            [JsonConverter(typeof(NullableGuidConverter))]
            public Guid? SaleTypeId { get; set; }
        }

        /// <summary>
        /// Dispatch override for one sale type. ClearContainerAfterDispatch starts as true, the
        /// same value GetDefaultTypeSpecificDispatchSetting assigns.
        /// </summary>
        public class TenantSettingsSaleTypeSpecificDispatchSettings
        {
            public Guid SaleTypeId { get; set; }
            public bool ClearContainerAfterDispatch { get; set; } = true;
        }

        #endregion Pick

        /// <summary>
        /// Per-zone priority entry, used both by pick algorithm settings and by replenishment
        /// settings.
        /// </summary>
        public class ZonePriorityModel
        {
            /// <summary>
            /// Static and computed on each read, so it returns 5 and is not part of an instance's
            /// state. Priority is not initialized from it and starts at 0.
            /// </summary>
            public static int DefaultPriority => 5;

            public int ZoneId { get; set; }
            public int Priority { get; set; }
            /// <summary>
            /// Starts as true, so a new entry allows allocation from its zone unless a caller turns
            /// this off.
            /// </summary>
            public bool AllocateFromZone { get; set; } = true;
        }
        #endregion Models

        #region Settings Groups

        public class ProductsSettingsModel
        {
            public List<string> ProductDisplayParts { get; set; }
            public int? DefaultProductZoneId { get; set; }
        }

        /// <summary>
        /// Replenishment defaults: Quick algorithm, automatic generation off, at most 100 products
        /// per batch, and one batch per run.
        /// </summary>
        public class ReplenishSettingsModel
        {
            public ReplenishAlgorithmType AlgorithmType { get; set; } = ReplenishAlgorithmType.Quick;
            public bool AutoTypeLocationInReplenishmentTask { get; set; } = false;
            public int MaxNumberOfProductsInReplenishmentBatch { get; set; } = 100;
            public int BatchesToGenerateAtOnceCount { get; set; } = 1;
            public bool AutomaticallyGenerateReplenishmentTasks { get; set; } = false;
            /// <summary>
            /// Null by default. No format check on the cron expression happens here.
            /// </summary>
            public string AutomaticallyGenerateReplenishmentTasksCronExpression { get; set; } = null;
            /// <summary>
            /// No initializer, so this stays null until assigned, unlike ZonePriorities in
            /// TenantSettingsPickAlgorithmSettings, which starts empty.
            /// </summary>
            public List<ZonePriorityModel> ZonePriorities { get; set; }
            public bool GenerateReplenishMoveWholeContainerTasksIfPossible { get; set; }
        }

        /// <summary>
        /// Delivery and receiving flags. All of them start as false except the two
        /// purchase-creation flags.
        /// </summary>
        public class DeliverySettingsModel
        {
            public bool AllowReceiveOnlyOnContainersNotUsedInOtherDelivery { get; set; } = false;
            public bool DeliveryReceiveMoreThanOrderedIsAllowed { get; set; } = false;
            public bool DeliveryCreatePutAwayTasksOnReceive { get; set; } = false;
            public bool DeliveryCreatePutAwayTasksOnReceivePreferEmptyLocations { get; set; } = false;
            public bool DeliveryReleaseAllContainersOnDeliveryComplete { get; set; } = false;
            public bool DeliveryAllowReceiveOnlyOnContainersInReceiveZones { get; set; } = false;
            public bool RefreshPendingPutAwayTasksOnCompleteOneOfThem { get; set; } = false;
            /// <summary>
            /// Starts as true, as does the comment-copy flag after it.
            /// </summary>
            public bool DeliveryCreateDeliveryOnPurchaseCreation { get; set; } = true;
            public bool DeliveryCopyCommentFromPurchaseToDeliveryOnPurchaseCreation { get; set; } = true;
            public bool AutomaticallySetDeliveryReconciledWhenNoDifferentQuantityReceived { get; set; } = false;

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
            public bool AllowMovesBetweenOwners { get; set; } = false;
            public bool RemoveSourceContainerAfterMovementToAnotherContainer { get; set; } = false;
            public bool RemoveSourceContainerAfterMovementToShelfLocation { get; set; } = false;
            public bool RemoveEmptySourceContainerAfterLastProductMovement { get; set; } = false;
        }

        /// <summary>
        /// Pick settings. Per-sale-type algorithm options are read through
        /// GetPickSettingsBySaleTypeId rather than by reading the list directly.
        /// </summary>
        public class PickSettingsModel
        {
            /// <summary>
            /// Static, so it is neither stored per tenant nor part of an instance. It is the
            /// default algorithm (Compact) that GetPickSettingsBySaleTypeId puts into the fallback
            /// it builds.
            /// </summary>
            public static PickAlgorithmType DefaultPickAlgorithmType => PickAlgorithmType.Compact;
            public TenantSettingsPickSettings MultiPickAlgorithmSettings { get; set; }
            /// <summary>
            /// No initializer, so this can be null. The lookup method guards against that with a
            /// null-conditional call.
            /// </summary>
            public List<TenantSettingsSaleTypePickSettings> SaleTypesPickAlgorithmSettings { get; set; }

            public bool PickMovePickBasketToDispatchZoneAutomaticallyAfterFinish { get; set; } = false;
            public bool RemoveEmptySourceContainerAfterPick { get; set; } = false;
            public bool AutoFillSourceStorageInPickWholeContainerTask { get; set; } = false;

            /// <summary>
            /// Returns the first entry in SaleTypesPickAlgorithmSettings whose SaleTypeId equals
            /// saleTypeId, with nullable comparison so null matches null. If none matches or the
            /// list is null, it builds a new entry instead. That entry is returned but not added to
            /// the list, so each miss yields a fresh instance. Example: with entries only for sale
            /// types A and B, a call for C returns a new object with SaleTypeId C and
            /// DefaultPickAlgorithmType Compact.
            /// </summary>
            public TenantSettingsPickSettings GetPickSettingsBySaleTypeId(Guid? saleTypeId)
            {
                // With duplicate SaleTypeId entries the earliest one in list order wins.
                var settings = SaleTypesPickAlgorithmSettings?.FirstOrDefault(s => s.SaleTypeId == saleTypeId);
                // The fallback holds one TenantSettingsPickAlgorithmSettings per value from
                // AsDictionaryOfEnums. Each entry keeps its own defaults: storage zones excluded,
                // whole-container tasks preferred, and an empty ZonePriorities list.
                settings ??= new TenantSettingsSaleTypePickSettings
                {
                    SaleTypeId = saleTypeId,
                    DefaultPickAlgorithmType = DefaultPickAlgorithmType,
                    PickAlgorithmSettings = EnumExtensions.AsDictionaryOfEnums<PickAlgorithmType>(typeof(PickAlgorithmType))
                        .Select(e => new TenantSettingsPickAlgorithmSettings
                        {
                            PickAlgorithmType = e.Value,
                        }).ToList(),
                };

                return settings;
            }


            /// <summary>
            /// Starts as 10 tasks per subgroup.
            /// </summary>
            public int PickTasksSubGroupsNumberOfTasksPerSubGroup { get; set; } = 10;
        }

        /// <summary>
        /// Multi-pick grouping options, with default limits of 1 to 100 sales and 1 to 100 product
        /// lines per group, at most 999 groups, and group priority 5. No check that a minimum stays
        /// at or below its maximum happens here.
        /// </summary>
        public class MultiPickSettingsModel
        {
            public bool MultiPickEnabled { get; set; } = false;
            public bool GroupByProduct { get; set; } = false;
            public MultiPickType Type { get; set; }
            /// <summary>
            /// Each brace pair is inserted through an interpolation hole holding a string literal,
            /// so the result contains literal double braces: {{ MultiPickType }}_{{ Date | date:
            /// "%Y-%m-%d %H:%M:%S" }}_{{ NumberOfSales }}.{{ RandomIdentifier }}.
            /// </summary>
            public string GroupNameDefaultTemplate { get; set; } = $"{"{{"} MultiPickType {"}}"}_{"{{"} Date | date: \"%Y-%m-%d %H:%M:%S\" {"}}"}_{"{{"} NumberOfSales {"}}"}.{"{{"} RandomIdentifier {"}}"}";
            /// <summary>
            /// The default cart has unknown dimensions and weight (all null) but fixed units: the
            /// ids of MeasurementUnits.SizeMillimetre and MeasurementUnits.WeightKilogram.
            /// </summary>
            public CartModel Cart { get; set; } = new CartModel
            {
                Width = null,
                Height = null,
                Depth = null,
                SizeMeasurementUnitId = MeasurementUnits.SizeMillimetre.Id,

                Weight = null,
                WeightMeasurementUnitId = MeasurementUnits.WeightKilogram.Id
            };
            public int MinSalesInGroup { get; set; } = 1;
            public int MaxSalesInGroup { get; set; } = 100;
            public int MinProductLinesInGroup { get; set; } = 1;
            public int MaxProductLinesInGroup { get; set; } = 100;
            public int MaxGroupsCount { get; set; } = 999;
            public int GroupPriority { get; set; } = 5;

            /// <summary>
            /// Cart capacity. Null Width, Height, Depth or Weight means that value is not set,
            /// while the unit ids are plain ints that are always present.
            /// </summary>
            public class CartModel
            {
                public decimal? Width { get; set; } = null;
                public decimal? Height { get; set; } = null;
                public decimal? Depth { get; set; } = null;
                public int SizeMeasurementUnitId { get; set; }

                public decimal? Weight { get; set; } = null;
                public int WeightMeasurementUnitId { get; set; }
            }
        }

        public class InventorySettingsModel
        {
        }

        public class StocktakeSettingsModel
        {
            public bool PickCreateStocktakeIfPickedLessThanInSpecificInTask { get; set; } = false;
        }

        /// <summary>
        /// Control settings. ControlProfiles starts as an empty list, while ControlZoneSettings has
        /// no initializer and stays null until assigned.
        /// </summary>
        public class ControlSettingsModel
        {
            public bool PrintCompletedContainerReport { get; set; } = false;
            public List<ControlZoneSettingsModel> ControlZoneSettings { get; set; }
            public bool SingleSaleAutomaticallySubmitForm { get; set; }
            public bool MultiPickAutomaticallySubmitForm { get; set; }
            public string ControlSaleHeaderTemplate { get; set; }
            public List<ControlProfile> ControlProfiles { get; set; } = [];

            /// <summary>
            /// Read-only snapshot of sale, shipping and control values. Every property is get-only
            /// and is set once in the constructor.
            /// </summary>
            public class SaleControlHeaderTemplateModel
            {
                /// <summary>
                /// Assigns each argument to the matching property without checks, so null strings
                /// and lists pass through. The saleTags list and additionalFields dictionary are
                /// stored as the given references, so later changes to those objects show through
                /// this instance.
                /// </summary>
                public SaleControlHeaderTemplateModel(Guid id, string saleComment, string saleSourceName, string saleNumber, string saleReferenceNumber, Sale.Sale.SaleState saleStateId, string shippingCustomerPhoneNumber, string shippingCustomerName, string shippingCustomerCountryName, string carrierName, decimal saleProductsWeight, bool allowDispatchWithMissingProducts, List<string> saleTags, Dictionary<string, object> additionalFields, string locationBarcode, int controledQuantity, string containerCode, string singleProductDefaultConsumablePackageName)
                {
                    Id = id;
                    SaleComment = saleComment;
                    SaleSourceName = saleSourceName;
                    SaleNumber = saleNumber;
                    SaleReferenceNumber = saleReferenceNumber;
                    SaleStateId = saleStateId;
                    ShippingCustomerPhoneNumber = shippingCustomerPhoneNumber;
                    ShippingCustomerName = shippingCustomerName;
                    ShippingCustomerCountryName = shippingCustomerCountryName;
                    CarrierName = carrierName;
                    SaleProductsWeight = saleProductsWeight;
                    AllowDispatchWithMissingProducts = allowDispatchWithMissingProducts;
                    SaleTags = saleTags;
                    AdditionalFields = additionalFields;
                    LocationBarcode = locationBarcode;
                    ControledQuantity = controledQuantity;
                    ContainerCode = containerCode;
                    SingleProductDefaultConsumablePackageName = singleProductDefaultConsumablePackageName;
                }

                public Guid Id { get; }
                public string SaleComment { get; }
                public string SaleSourceName { get; }
                public string SaleNumber { get; }
                public string SaleReferenceNumber { get; }
                public Sale.Sale.SaleState SaleStateId { get; }
                public string ShippingCustomerPhoneNumber { get; }
                public string ShippingCustomerName { get; }
                public string ShippingCustomerCountryName { get; }
                public string CarrierName { get; }
                public decimal SaleProductsWeight { get; }
                public bool AllowDispatchWithMissingProducts { get; }
                public List<string> SaleTags { get; }
                public Dictionary<string, object> AdditionalFields { get; }
                public string LocationBarcode { get; }
                public int ControledQuantity { get; }
                public string ContainerCode { get; }
                public string SingleProductDefaultConsumablePackageName { get; }
            }
        }

        /// <summary>
        /// A named control profile with two flags, both false by default. Profiles are listed in
        /// ControlSettingsModel.ControlProfiles.
        /// </summary>
        public class ControlProfile
        {
            public Guid Id { get; set; }
            public string Name { get; set; }
            public bool EnableConfirmOrderControlCompletion { get; set; } = false;
            public bool TrackDispatchPackageContents { get; set; } = false;
        }

        /// <summary>
        /// Container for the mobile settings groups. None of them has an initializer, so each is
        /// null until assigned.
        /// </summary>
        public class MobileSettingsModel
        {
            public MobileDeliverySettingsModel DeliverySettings { get; set; }
            public MobileOperatorTaskSettingsModel OperatorTaskSettings { get; set; }
            public MobileOperatorTaskFilterModel OperatorTaskFilterSettings { get; set; }
            public MobileControlSettingsModel ControlSettings { get; set; }
            public MobileProductSettingsModel ProductSettings { get; set; }
            public MobilePickSettingsModel PickSettings { get; set; }
            public MobileMultiPickSettingsModel MultiPickSettings { get; set; }
            public MobileStocktakeSettingsModel StocktakeSettings { get; set; }
            public UserDeviceSettingsStorageType UserDeviceSettingsStorageType { get; set; }
            public MobileConvertSettingsModel ConvertSettings { get; set; }
        }

        public class MobileConvertSettingsModel
        {
            public bool Enabled { get; set; } = false;
        }


        /// <summary>
        /// Mobile control flags. All start as false except SingleSaleShowWaybillInfoAfterControl,
        /// which starts as true.
        /// </summary>
        public class MobileControlSettingsModel
        {
            public bool PrintSaleWaybill { get; set; } = false;
            public bool SingleSaleShowWaybillInfoAfterControl { get; set; } = true;
            public bool FinishControlWhenAllProductsAreControlled { get; set; } = false;
            public bool AllowToControlByContainer { get; set; } = false;
            public bool AllowToControlByProduct { get; set; } = false;
            public Control.Control.ControlType SingleSaleDefaultControlType { get; set; }
            public bool GoBackToProductsListAfterProductConfirmation { get; set; } = false;
            public bool DoNotAllowControlOnMultipleControlZonesForGroupWithOnlySinglePieceSales { get; set; } = false;
            public bool DoNotAllowControlOnMultipleControlZonesForGroupWithManyPieceSales { get; set; } = false;
        }

        /// <summary>
        /// Mobile product form flags. All four search-target flags and the from-the-start flag
        /// start as true.
        /// </summary>
        public class MobileProductSettingsModel
        {
            public bool AutomaticallySubmitFormOnMoveUnit { get; set; } = false;
            public bool AutomaticallySubmitFormOnMoveProduct { get; set; } = false;
            public bool AutomaticallySubmitFormOnChangeProductState { get; set; } = false;
            public bool ConfirmProductMovementAutomaticallyInMoveProductFormOnMobile { get; set; } = true;
            public bool AutoCompleteProductAmountOnMobileMoveProduct { get; set; } = true;
            public bool ProductAutocompleteTextFromTheStart { get; set; } = true;
            public bool ProductAutocompleteTextSearchBySku { get; set; } = true;
            public bool ProductAutocompleteTextSearchByBarcode { get; set; } = true;
            public bool ProductAutocompleteTextSearchByReference { get; set; } = true;
            public bool ProductAutocompleteTextSearchByName { get; set; } = true;
        }

        public class MobilePickSettingsModel
        {
            public bool PickAutoTypeProductSkuInPickForm { get; set; } = false;
            public bool PickAutoTypeProductSkuInPickFormWhenProductHasNoBarcode { get; set; } = false;
            public bool PickAutoTypeProductSkuInPickFormWhenProductHasNoBarcodeOnPackage { get; set; } = false;
            public bool PickAutoTypeLocationInPickForm { get; set; } = false;
            public bool PickAutoTypeContainerInPickFormForMultiPickPP { get; set; } = false;
            public bool ShowProductImageOnPickForm { get; set; } = false;
        }

        public class MobileMultiPickSettingsModel
        {
            /// <summary>
            /// Defaults of 2 and 100 sales for a multi-group, separate from the 1 to 100 limits in
            /// MultiPickSettingsModel.
            /// </summary>
            public int SalesMinQuantityForMultiGroup { get; set; } = 2;
            public int SalesMaxQuantityForMultiGroup { get; set; } = 100;
        }

        public class MobileStocktakeSettingsModel
        {
            /// <summary>
            /// Starts as true, unlike the other two flags here.
            /// </summary>
            public bool ConfirmStocktakeFromWeb { get; set; } = true;
            public bool AutomaticallySubmitForm { get; set; } = false;
            public bool AutoConfirmOnlyConsistentStocktakes { get; set; }
        }

        public class MobileDeliverySettingsModel
        {
            public bool AutoCompleteProductAmount { get; set; } = false;
            public bool AutomaticallySubmitForm { get; set; } = false;
        }

        public class MobileOperatorTaskSettingsModel
        {
            public bool MarkTaskGroupAfterOtherUserOpensIt { get; set; } = false;
        }

        public class MobileOperatorTaskFilterModel
        {
            public bool ShowAllocatedSales { get; set; } = true;
            public bool ShowPartiallyAllocatedSales { get; set; } = false;
            public bool ShowTasksFromOldestToEarliest { get; set; } = false;
            /// <summary>
            /// No initializer, so it starts at the enum's first member, Creation.
            /// </summary>
            public TasksSortingDateType TasksSortingDateType { get; set; }
        }

        /// <summary>
        /// Which date tasks are sorted by. Creation is the default, since it is the first and
        /// zero-valued member.
        /// </summary>
        public enum TasksSortingDateType
        {
            Creation,
            Sale
        }

        /// <summary>
        /// Dispatch settings. Zone ids and the minute delay start at 0, the cron expression starts
        /// as null, and both lists start empty.
        /// </summary>
        public class DispatchSettingsModel
        {
            public int DispatchZoneForFullSaleId { get; set; } = 0;
            public int DispatchZoneForInCompleteSaleId { get; set; } = 0;
            public bool AutomaticallyDispatchSales { get; set; } = false;
            public int AutomaticallyDispatchSalesAfterNumberOfMinutes { get; set; } = 0;
            public string AutomaticallyDispatchSalesCronExpression { get; set; } = null;
            public bool AutomaticallyDispatchOnlySalesInFullVerifiedState { get; set; } = false;
            public Guid? LocationIdToMoveEmptyPersistentContainers { get; set; }
            public bool ForCompleteSalesWithMoreThanOneBasketAlwaysCreatePickMoveBasketTasksToDispatchZoneForInCompleteSaleId { get; set; } = false;
            public List<string> CashOnDeliveryPossibleValues { get; set; } = [];
            public List<TenantSettingsSaleTypeSpecificDispatchSettings> SaleTypesSpecificDispatchSettings { get; set; } = [];

            /// <summary>
            /// Builds a new default for saleTypeId on every call. It does not read or add to
            /// SaleTypesSpecificDispatchSettings, so looking up an existing override is left to the
            /// caller.
            /// </summary>
            public TenantSettingsSaleTypeSpecificDispatchSettings GetDefaultTypeSpecificDispatchSetting(Guid saleTypeId)
            {
                return new TenantSettingsSaleTypeSpecificDispatchSettings
                {
                    SaleTypeId = saleTypeId,
                    ClearContainerAfterDispatch = true
                };
            }
        }

        public class OtherSettingsModel
        {
            public int? DefaultUnitTypeId { get; set; }
            public Guid? DefaultLocationId { get; set; }
            /// <summary>
            /// Starts as 7 days.
            /// </summary>
            public int TwoFactorAuthenticationDeadlineDays { get; set; } = 7;
        }

        #endregion

        public class PrintSettingsModel
        {
            public string DefaultPrinterId { get; set; }
            /// <summary>
            /// Stored as EncryptedString instead of a plain string.
            /// </summary>
            public EncryptedString PrintNodeApiKey { get; set; }
        }

        /// <summary>
        /// Integration options. The list has no initializer and stays null until assigned.
        /// </summary>
        public class IntegrationSettingsModel
        {
            public List<ProductMeasurementUnit> ProductMeasurementUnitPossibleValues { get; set; }
        }

        /// <summary>
        /// One measurement unit with its possible values, all kept in one PossibleValues string.
        /// </summary>
        public class ProductMeasurementUnit
        {
            public int MeasurementUnitId { get; set; }
            public string MeasurementUnitName { get; set; }
            public string PossibleValues { get; set; }
        }


        /// <summary>
        /// Top-level settings groups. None has an initializer, so each is null until assigned.
        /// </summary>
        public TenantSettingsViewModel.DeliverySettingsModel DeliverySettings { get; set; }
        public TenantSettingsViewModel.ReplenishSettingsModel ReplenishSettings { get; set; }
        public TenantSettingsViewModel.SaleSettingsModel SaleSettings { get; set; }
        public TenantSettingsViewModel.MobileSettingsModel MobileSettings { get; set; }
        public TenantSettingsViewModel.MoveSettingsModel MoveSettings { get; set; }
        public TenantSettingsViewModel.PickSettingsModel PickSettings { get; set; }
        public TenantSettingsViewModel.MultiPickSettingsModel MultiPickSettings { get; set; }
        public TenantSettingsViewModel.InventorySettingsModel InventorySettings { get; set; }
        public TenantSettingsViewModel.ControlSettingsModel ControlSettings { get; set; }
        public TenantSettingsViewModel.ProductsSettingsModel ProductSettings { get; set; }
        public TenantSettingsViewModel.StocktakeSettingsModel StocktakeSettings { get; set; }
        public TenantSettingsViewModel.DispatchSettingsModel DispatchSettings { get; set; }
        public TenantSettingsViewModel.OtherSettingsModel OtherSettings { get; set; }
        public TenantSettingsViewModel.PrintSettingsModel PrintSettings { get; set; }
        public TenantSettingsViewModel.IntegrationSettingsModel IntegrationSettings { get; set; }


        /// <summary>
        /// Tenant-wide values kept next to the settings groups.
        /// </summary>
        public List<string> CarriersCountryCodes { get; set; }
        public string TenantCountryIsoCode { get; set; }
        public string TenantTimeZone { get; set; }
        /// <summary>
        /// Kept beside TenantTimeZone as a separate string.
        /// </summary>
        public string TenantTimeZoneIANA { get; set; }

        /// <summary>
        /// Url address which come from Web App setting -> Image Square Uri
        /// </summary>
        public string ImageSquareUrl { get; set; }
        /// <summary>
        /// Url address which come from Web App setting -> Image Rectangle Uri
        /// </summary>
        public string ImageRectangleUrl { get; set; }

        /// <summary>
        /// Url address which come from Web App setting -> CSS Uri
        /// </summary>
        public string CssUrl { get; set; }
        public string TenantDefaultCulture { get; set; }
        public int? CreateContainerDefaultUnitId { get; set; }
        public int? CreateContainerDefaultUnitTypeId { get; set; }
        /// <summary>
        /// No initializer, so this stays null until assigned, although its own webhook list starts
        /// empty.
        /// </summary>
        public TemporaryFeaturesDataModel TemporaryFeatures { get; set; }

        public class TemporaryFeaturesDataModel
        {
            public List<CompletePickTaskWebhook> CompletePickTaskWebhooks { get; set; } = [];
        }

        /// <summary>
        /// One webhook entry, identified by a sale import source reference and type, with the URL
        /// to use.
        /// </summary>
        public class CompletePickTaskWebhook
        {
            public string SaleImportSourceReference { get; set; }
            public string SaleImportSourceType { get; set; }
            public string WebhookUrl { get; set; }
        }
    }
}
