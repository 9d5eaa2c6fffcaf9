/*
 * Bundle of data shared across the mobile app: warehouses, zones, owners, sale types, tenant,
 * server time, web app version, environment name, admin URL, an update polling setting and a tree
 * of tenant settings. Nearly every nested type is a plain bag of settable properties.
 * PickSettingsModel.GetPickSettingsBySaleTypeId is the one lookup method in this file and resolves
 * pick settings per sale type. Lists are null until assigned, except
 * TemporaryFeaturesModel.CompletePickTaskWebhooks, which starts empty.
 */
using EasyStorage.Common.Infrastructure.AppVersion;
using EasyStorage.Common.Modules.Configuration.Tenant;
using EasyStorage.Common.Modules.Control.Control;
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Common.Modules.Warehouse.Zone;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Shared.Shared
{
	public partial class GetSharedDataResponse
	{
		public List<WarehouseModel> Warehouses { get; set; }
		public List<ZoneModel> Zones { get; set; }
		public List<OwnerModel> Owners { get; set; }
		public DateTime ServerUtcDateTime { get; set; }
		public AppVersionModel WebAppCurentVersion { get; set; }
		public string WebAppCurentEnvironmentName { get; set; }
		public string WebAdminUrl { get; set; }
		/// <summary>
		/// Root of the nested settings tree; each child settings object is a reference that stays
		/// null unless the sender fills it.
		/// </summary>
		public TenantSettingsMobileViewModel TenantSettings { get; set; }
		public TenantModel Tenant { get; set; }
		public List<SaleTypeModel> SaleTypes { get; set; }
		/// <summary>
		/// Holds the update polling setting as an int in CheckUpdateEveryNumberOfSeconds, zero
		/// unless set.
		/// </summary>
		public AppUpdateModel AppUpdate { get; set; }

		public partial class TenantModel
		{
			public Guid Id { get; set; }
			public string Name { get; set; }
		}

		public partial class OwnerModel
		{
			public Guid Id { get; set; }
			public string Name { get; set; }
		}

		public partial class WarehouseModel
		{
			public Guid Id { get; set; }
			public string Name { get; set; }
		}

		public partial class ZoneModel
		{
			/// <summary>
			/// Zone ids are int here, unlike the Guid ids of warehouses, owners and tenants; the
			/// delivery models carry them as int? DestinationZoneId.
			/// </summary>
			public int Id { get; set; }
			public string Name { get; set; }
			/// <summary>
			/// Typed as ZoneType and StorageTypeInZone, not as numbers, despite the Id suffix.
			/// </summary>
			public ZoneType ZoneTypeId { get; set; }
			public StorageTypeInZone StorageTypeInZoneId { get; set; }
		}

		public partial class SaleTypeModel
		{
			/// <summary>
			/// Nullable so a sale type entry can lack an id; GetPickSettingsBySaleTypeId also takes
			/// a Guid? and matches null to null.
			/// </summary>
			public Guid? Id { get; set; }
			public string Name { get; set; }
			public string IconBase64SvgName { get; set; }
		}

		public partial class AppUpdateModel
		{
			public int CheckUpdateEveryNumberOfSeconds { get; set; }
		}

		public partial class TenantSettingsMobileViewModel
		{
			/// <summary>
			/// A plain string; this class neither parses nor checks it.
			/// </summary>
			public string TenantTimeZone { get; set; }
			public PickSettingsModel PickSettings { get; set; }
			public MobileSettingsModel MobileSettings { get; set; }
			public ControlSettingsModel ControlSettings { get; set; }
			public TemporaryFeaturesModel TemporaryFeatures { get; set; }
			public DeliverySettingsModel DeliverySettings { get; set; }
			public MultiPickSettingsModel MultiPickSettings { get; set; }
			public MoveSettingsModel MoveSettings { get; set; }
			public ReplenishSettingsModel ReplenishSettings { get; set; }
			public StocktakeSettingsModel StocktakeSettings { get; set; }

			public partial class StocktakeSettingsModel
			{
				public bool PickCreateStocktakeIfPickedLessThanInSpecificInTask { get; set; }
			}

			public partial class ReplenishSettingsModel
			{
				public bool AutoTypeLocationInReplenishmentTask { get; set; }
			}

			public partial class MoveSettingsModel
			{
				public bool AllowMovesBetweenOwners { get; set; }
			}

			public partial class MultiPickSettingsModel
			{
				public bool MultiPickEnabled { get; set; }
			}

			public partial class DeliverySettingsModel
			{
				public bool DeliveryAllowReceiveOnlyOnContainersInReceiveZones { get; set; }
			}

			public partial class TemporaryFeaturesModel
			{
				/// <summary>
				/// Starts as an empty list, so reading it without assignment gives no null, unlike
				/// the other lists in this file.
				/// </summary>
				public List<CompletePickTaskWebhookSettingsModel> CompletePickTaskWebhooks { get; set; } = new List<CompletePickTaskWebhookSettingsModel>();

				public partial class CompletePickTaskWebhookSettingsModel
				{
					public string SaleImportSourceType { get; set; }
					public string SaleImportSourceReference { get; set; }
					public string WebhookUrl { get; set; }
				}
			}

			public partial class ControlSettingsModel
			{
				public string ControlSaleHeaderTemplate { get; set; }
				/// <summary>
				/// ControlZoneSettings and ControlProfiles have no initializer and are null unless
				/// set.
				/// </summary>
				public List<ControlZoneSettingsModel> ControlZoneSettings { get; set; }
				public List<ControlProfileSettingsModel> ControlProfiles { get; set; }
				public bool SingleSaleControlScanPieceByPieceAsDefault { get; set; }

				public partial class ControlZoneSettingsModel
				{
					public int ControlZoneId { get; set; }
					public bool MultiPickControlControlOneSaleAtTheTime { get; set; }
					public string PrinterId { get; set; }
					public bool MultiPickShowSaleDetailsAfterSaleControlIsFinished { get; set; }
				}

				public partial class ControlProfileSettingsModel
				{
					public Guid Id { get; set; }
					public bool TrackDispatchPackageContents { get; set; }

					public bool EnableConfirmOrderControlCompletion { get; set; }
				}
			}

			public partial class PickSettingsModel
			{
				public bool PickMovePickBasketToDispatchZoneAutomaticallyAfterFinish { get; set; }
				public bool AutoFillSourceStorageInPickWholeContainerTask { get; set; }
				public int PickTasksSubGroupsNumberOfTasksPerSubGroup { get; set; }
				/// <summary>
				/// Must be non-null before GetPickSettingsBySaleTypeId runs, because FirstOrDefault
				/// throws ArgumentNullException on a null source.
				/// </summary>
				public List<TenantSettingsSaleTypePickSettingsModel> SaleTypesPickAlgorithmSettings { get; set; }
				public MultiPickAlgorithmSettingsModel MultiPickAlgorithmSettings { get; set; }

				/// <summary>
				/// Returns the first entry whose SaleTypeId equals saleTypeId, or a new default
				/// entry for that id when none matches. Example: with one entry for sale type A
				/// whose PerItemProductScanRequired is true, asking for A returns that entry, while
				/// asking for B returns a fresh object with SaleTypeId B and
				/// PerItemProductScanRequired false. The fallback is never added to the list, so
				/// each miss yields a new instance and changes to it are not kept.
				/// </summary>
				public TenantSettingsSaleTypePickSettingsModel GetPickSettingsBySaleTypeId(Guid? saleTypeId)
				{
					// Nullable Guid equality: a null saleTypeId matches an entry whose SaleTypeId
					// is null, and with duplicate ids the earliest entry in list order wins.
					var settings = this.SaleTypesPickAlgorithmSettings.FirstOrDefault(s => s.SaleTypeId == saleTypeId);

					if (settings == null)
					{
						return new TenantSettingsSaleTypePickSettingsModel { SaleTypeId = saleTypeId };
					}

					return settings;
				}

				public partial class MultiPickAlgorithmSettingsModel
				{
					public bool PerItemProductScanRequired { get; set; }
				}

				public partial class TenantSettingsSaleTypePickSettingsModel
				{
					/// <summary>
					/// Nullable like SaleTypeModel.Id, so the stored key and the lookup key share a
					/// type.
					/// </summary>
					public Guid? SaleTypeId { get; set; }
					public bool PerItemProductScanRequired { get; set; }
				}

			}

			public partial class MobileSettingsModel
			{
				public UserDeviceSettingsStorageType UserDeviceSettingsStorageType { get; set; }

				/// <summary>
				/// These mobile MultiPickSettings, ControlSettings, DeliverySettings and
				/// PickSettings are distinct types from the same-named settings on
				/// TenantSettingsMobileViewModel, with different members; reading one does not give
				/// the other.
				/// </summary>
				public MobileMultiPickSettingsModel MultiPickSettings { get; set; }
				public MobileOperatorTaskFilterSettingsModel OperatorTaskFilterSettings { get; set; }
				public MobileConvertSettingsModel ConvertSettings { get; set; }
				public MobileControlSettingsModel ControlSettings { get; set; }
				public MobileProductSettingsModel ProductSettings { get; set; }
				public MobileDeliverySettingsModel DeliverySettings { get; set; }
				public MobileOperatorTaskSettingsModel OperatorTaskSettings { get; set; }
				public MobilePickSettingsModel PickSettings { get; set; }

				public partial class MobilePickSettingsModel
				{
					public bool PickAutoTypeContainerInPickFormForMultiPickPP { get; set; }
					public bool ShowProductImageOnPickForm { get; set; }
					public bool PickAutoTypeProductSkuInPickFormWhenProductHasNoBarcode { get; set; }
					public bool PickAutoTypeProductSkuInPickForm { get; set; }
					public bool PickAutoTypeProductSkuInPickFormWhenProductHasNoBarcodeOnPackage { get; set; }
					public bool PickAutoTypeLocationInPickForm { get; set; }
				}

				public partial class MobileOperatorTaskSettingsModel
				{
					public bool MarkTaskGroupAfterOtherUserOpensIt { get; set; }
				}

				public partial class MobileDeliverySettingsModel
				{
					public bool AutoCompleteProductAmount { get; set; }
				}

				public partial class MobileProductSettingsModel
				{
					public bool AutomaticallySubmitForm { get; set; }
					public bool ProductAutocompleteTextSearchBySku { get; set; }
					public bool ProductAutocompleteTextSearchByName { get; set; }
					public bool ProductAutocompleteTextSearchByBarcode { get; set; }
					public bool ProductAutocompleteTextSearchByReference { get; set; }
					public bool AutoCompleteProductAmountOnMobileMoveProduct { get; set; }
					public bool ConfirmProductMovementAutomaticallyInMoveProductFormOnMobile { get; set; }

				}

				public partial class MobileControlSettingsModel
				{
					public bool AllowToControlByContainer { get; set; }
					public ControlType SingleSaleDefaultControlType { get; set; }
					public bool FinishControlWhenAllProductsAreControlled { get; set; }
					public bool GoBackToProductsListAfterProductConfirmation { get; set; }
					public bool AllowToControlByProduct { get; set; }
					public bool PrintSaleWaybill { get; set; }
					public bool SingleSaleShowWaybillInfoAfterControl { get; set; }
				}

				public partial class MobileConvertSettingsModel
				{
					public bool Enabled { get; set; }
				}

				public partial class MobileOperatorTaskFilterSettingsModel
				{
					public bool ShowPartiallyAllocatedSales { get; set; }
					public bool ShowTasksFromOldestToEarliest { get; set; }
					public bool ShowAllocatedSales { get; set; }
					/// <summary>
					/// Its type is nested in TenantSettingsViewModel, which is declared outside
					/// this response.
					/// </summary>
					public TenantSettingsViewModel.TasksSortingDateType TasksSortingDateType { get; set; }
				}

				public partial class MobileMultiPickSettingsModel
				{
					/// <summary>
					/// Both are plain ints, zero unless set; nothing in this class relates the
					/// minimum to the maximum.
					/// </summary>
					public int SalesMinQuantityForMultiGroup { get; set; }
					public int SalesMaxQuantityForMultiGroup { get; set; }
				}
			}
		}
	}
}
