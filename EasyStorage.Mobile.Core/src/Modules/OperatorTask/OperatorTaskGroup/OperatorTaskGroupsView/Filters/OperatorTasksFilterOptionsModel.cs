/*
 * Holds the checkbox lists and switches behind the operator task group filter and turns the user's
 * choices into an OperatorTasksFilterDto. The constructor fills five lists once from the global
 * state and localization services: task group types, sale types, warehouses, zones and vertical
 * places. It also copies three default switches from the tenant's mobile settings.
 * UpdateFilterOptions later rebuilds the carrier, sale source and sale tag lists from a server
 * response and keeps the ticks of ids that are still offered. GetDtoModel reads the tick state of
 * four lists and the two task-type switches.
 */
using EasyStorage.Common.Modules.OperatorTask.OperatorTaskGroup;
using EasyStorage.Common.Modules.Warehouse.Location;
using EasyStorage.Common.Modules.Warehouse.Zone;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Models.OperatorTasks.Filters;
using EasyStorage.Mobile.Core.Models.Shared;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView.Filters
{
    public class OperatorTasksFilterOptionsModel : BaseViewModel
    {
        /// <summary>
        /// Guards InitializeFilters so that the lists are filled only once; without it, a second
        /// call would append duplicate options.
        /// </summary>
        private bool _initialized = false;

        /// <summary>
        /// Three of these start from tenant settings in InitializeFilters; the other four keep the
        /// bool default of false.
        /// </summary>
        private bool _showPartiallyAllocatedSales;
        private bool _showTasksFromOldestToEarliest;
        private bool _showAllocatedSales;
        private bool _showSingleSales;
        private bool _showMultiPickSales;
        private bool _showSalesWithSinglePieceOfProduct;
        private bool _showSalesWithMultiplePiecesOfProduct;

        private bool _enableTaskGroupTypeFilterOnMobile;
        private bool _enableWarehousesFilterOnMobile;
        private bool _enableZonesFilterOnMobile;
        private bool _enableLocationVerticalPlaceFilterOnMobile;

        private bool _enablePickFilterOnMobile;
        private bool _enableOtherFilterOnMobile;

        /// <summary>
        /// Each collection is created up front, so the Initialize methods can Add to it straight
        /// away. On the first UpdateFilterOptions call the update methods then read an empty list
        /// and carry over no ticks.
        /// </summary>
        private MvxObservableCollection<TaskGroupTypeOption> _taskGroupTypeOptions =
            new MvxObservableCollection<TaskGroupTypeOption>();

        private MvxObservableCollection<WarehouseOption> _warehouseOptions =
            new MvxObservableCollection<WarehouseOption>();

        private MvxObservableCollection<ZoneOption> _zoneOptions =
            new MvxObservableCollection<ZoneOption>();

        private MvxObservableCollection<LocationVerticalPlaceOption> _locationVerticalPlaceOptions =
            new MvxObservableCollection<LocationVerticalPlaceOption>();

        private MvxObservableCollection<CarrierOption> _carrierOptions =
            new MvxObservableCollection<CarrierOption>();

        private MvxObservableCollection<SaleSourceOption> _saleSourceOptions =
            new MvxObservableCollection<SaleSourceOption>();

        private MvxObservableCollection<SaleTagOption> _saleTasgOptions =
            new MvxObservableCollection<SaleTagOption>();

        private MvxObservableCollection<SaleTypeOption> _taskTypePickSaleTypeOptions =
            new MvxObservableCollection<SaleTypeOption>();

        /// <summary>
        /// Both task-type switches start true and are passed unchanged into the DTO by GetDtoModel.
        /// </summary>
        private bool _operatorTaskGroupFilterTaskTypeShowPickMoveBasket = true;
        private bool _operatorTaskGroupFilterTaskTypeShowPick = true;

        /// <summary>
        /// Filling the lists here means the global state, with its warehouses, zones, sale types
        /// and tenant settings, must already be loaded when this model is built. A null anywhere in
        /// the property chains read during initialization throws from the constructor.
        /// </summary>
        public OperatorTasksFilterOptionsModel(IBaseClassAggregatedService baseClassAggregatedService) : base(
            baseClassAggregatedService)
        {
            InitializeFilters();
        }

        private void InitializeFilters()
        {
            if (!_initialized)
            {
                InitializeTaskGroupTypes();
                InitializeSaleTypes();
                InitializeWarehouses();
                InitializeZones();
                InitializeLocationVerticalPlaces();

                // Going through the public setters rather than the fields raises change
                // notifications, so bound controls show the tenant defaults.
                this.ShowPartiallyAllocatedSales = this.BaseClassAggregatedService.GlobalStateService
                    .ServerSideTenantSettings.MobileSettings.OperatorTaskFilterSettings.ShowPartiallyAllocatedSales;
                this.ShowAllocatedSales = this.BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings
                    .MobileSettings.OperatorTaskFilterSettings.ShowAllocatedSales;
                this.ShowTasksFromOldestToEarliest = this.BaseClassAggregatedService.GlobalStateService
                    .ServerSideTenantSettings.MobileSettings.OperatorTaskFilterSettings.ShowTasksFromOldestToEarliest;

                _initialized = true;
            }
        }

        private void InitializeLocationVerticalPlaces()
        {
            // Enum.GetValues returns the members in ascending order of their underlying values, so
            // the options appear in that order. The label key is the fixed prefix plus the member
            // name.
            foreach (var item in Enum.GetValues<LocationVerticalPlace>())
            {
                var pickMoveBasketOption = new LocationVerticalPlaceOption()
                {
                    Id = item,
                    Name = this.BaseClassAggregatedService.LocalizationService
                        .GetString($"OperatorTaskGroupFilter{item.ToString()}")
                };
                LocationVerticalPlaceOptions.Add(pickMoveBasketOption);
            }
        }

        private void InitializeWarehouses()
        {
            // Null entries are dropped before sorting, so the OrderBy on Id cannot throw. Name
            // only breaks ties between warehouses with equal Ids.
            foreach (var warehouse in this.BaseClassAggregatedService.GlobalStateService.ServerSideWarehouses
                         .Where(x => x != null).OrderBy(z => z.Id).ThenBy(z => z.Name).ToList())
            {
                // Warehouses with an empty Guid are left out, so an Id of Guid.Empty never reaches
                // the DTO from this list.
                if (warehouse.Id != Guid.Empty)
                {
                    var option = new WarehouseOption()
                    {
                        Id = warehouse.Id,
                        Name = warehouse.Name
                    };

                    WarehouseOptions.Add(option);
                }
            }

            // This must run after the loop, because it searches the options that the loop has just
            // added.
            SetTechnicalEmptyWarehouseOptions();
        }

        /// <summary>
        /// Marks the warehouse whose name exactly matches the literal below, if there is one. The
        /// string comparison is ordinal and case-sensitive, and only the first match is used.
        /// </summary>
        private void SetTechnicalEmptyWarehouseOptions()
        {
            var wh = WarehouseOptions.FirstOrDefault(x => x.Name == "~Magazyn Pusty");
            if (wh != null)
            {
                // Forcing the tick and disabling the option keeps this warehouse among the checked
                // ids. Since it can never be unticked, GetDtoModel sends an empty warehouse list
                // only when every other warehouse is also ticked.
                wh.IsChecked = true;
                wh.Enabled = false;
            }
        }

        private void InitializeZones()
        {
            // Three zone types are excluded. The rest are ordered by type and then by name, so the
            // filter lists zones grouped by type.
            var zones = this.BaseClassAggregatedService.GlobalStateService.ServerSideZones
                .Where(z => z.ZoneTypeId != ZoneType.Shipment && z.ZoneTypeId != ZoneType.Intermediary && z.ZoneTypeId != ZoneType.SalesStaging)
                .OrderBy(z => z.ZoneTypeId).ThenBy(z => z.Name).ToList();

            foreach (var zone in zones)
            {
                // Zones without an Id are skipped after sorting, which keeps the order of the
                // remaining zones; ZoneOption needs a non-null int Id.
                if (zone.Id.HasValue)
                {
                    var option = new ZoneOption()
                    {
                        Id = zone.Id.Value,
                        Name = zone.Name
                    };

                    ZoneOptions.Add(option);
                }
            }
        }

        private void InitializeSaleTypes()
        {
            foreach (var type in this.BaseClassAggregatedService.GlobalStateService.ServerSideSaleTypes)
            {
                // Every sale type is added, including one with a null Id; that one keeps its null
                // Id but gets the localized "unknown" label in place of its own name. The order is
                // taken as it comes from the global state.
                TaskTypePickSaleTypeOptions.Add(new SaleTypeOption()
                {
                    Id = type.Id,
                    Name = type.Id.HasValue
                        ? type.Name
                        : this.BaseClassAggregatedService.LocalizationService.GetString(
                            "OperatorTaskGroupFilterPickingTypeUnknown")
                });
            }
        }

        private void InitializeTaskGroupTypes()
        {
            // A fixed set of four types in this order, rather than every enum member, is offered.
            var taskGroupTypes = new List<OperatorTaskGroupType>();
            taskGroupTypes.Add(OperatorTaskGroupType.Pick);
            taskGroupTypes.Add(OperatorTaskGroupType.PickMoveBasket);
            taskGroupTypes.Add(OperatorTaskGroupType.Receive);
            taskGroupTypes.Add(OperatorTaskGroupType.Move);

            foreach (var type in taskGroupTypes)
            {
                // The label key is the prefix plus the enum name; for example,
                // OperatorTaskGroupType.Pick gives "OperatorTaskGroupFilterPick".
                var pickMoveBasketOption = new TaskGroupTypeOption(this.BaseClassAggregatedService)
                {
                    Id = type,
                    Name = this.BaseClassAggregatedService.LocalizationService.GetString(
                        $"OperatorTaskGroupFilter{type.ToString()}")
                };
                TaskGroupTypeOptions.Add(pickMoveBasketOption);
            }
        }

        /// <summary>
        /// Each of the three lists is rebuilt from the response. A null SaleTags, SaleSources or
        /// Carriers in the response throws inside the foreach of its update method.
        /// </summary>
        public void UpdateFilterOptions(
            GetOperatorTasksFiltersOptionsResponse responseData)
        {
            UpdateCarrierOptions(responseData);
            UpdateSaleSourceOptions(responseData);
            UpdateSaleTags(responseData);
        }

        private void UpdateSaleTags(GetOperatorTasksFiltersOptionsResponse responseData)
        {
            // The ids ticked so far are captured before the list is replaced; the ticks of ids
            // still offered are reapplied to the new options by matching on Id.
            var checkedIds = SaleTagOptions.Where(ss => ss.IsChecked).Select(ss => ss.Id).ToList();

            var options = new MvxObservableCollection<SaleTagOption>();
            foreach (var saleTag in responseData.SaleTags)
            {
                // Example: if sale tags A and B were ticked and the response offers B and C, then
                // B comes back ticked, C unticked, and A is dropped.
                options.Add(new SaleTagOption()
                {
                    Id = saleTag.Id,
                    Name = saleTag.Name,
                    IsChecked = checkedIds.Any(c => c == saleTag.Id)
                });
            }

            // Replacing the whole collection raises a single change notification for
            // SaleTagOptions instead of one change per item.
            SaleTagOptions = options;
        }

        private void UpdateSaleSourceOptions(GetOperatorTasksFiltersOptionsResponse responseData)
        {
            // This follows the same carry-over rule as UpdateSaleTags, applied to sale sources.
            var checkedIds = SaleSourceOptions.Where(ss => ss.IsChecked).Select(ss => ss.Id).ToList();

            var options = new MvxObservableCollection<SaleSourceOption>();
            foreach (var saleSource in responseData.SaleSources)
            {
                options.Add(new SaleSourceOption()
                {
                    Id = saleSource.Id,
                    Name = saleSource.Name,
                    IsChecked = checkedIds.Any(c => c == saleSource.Id)
                });
            }

            SaleSourceOptions = options;
        }

        private void UpdateCarrierOptions(
            GetOperatorTasksFiltersOptionsResponse responseData)
        {
            // This follows the same carry-over rule as UpdateSaleTags, applied to carriers. The
            // ids are Guids, matched by value.
            var checkedIds = CarrierOptions.Where(c => c.IsChecked).Select(c => c.Id).ToList();

            var options = new MvxObservableCollection<CarrierOption>();
            foreach (var carrier in responseData.Carriers)
            {
                options.Add(new CarrierOption()
                {
                    Id = carrier.Id,
                    Name = carrier.Name,
                    IsChecked = checkedIds.Any(c => c == carrier.Id)
                });
            }

            CarrierOptions = options;
        }

        public MvxObservableCollection<TaskGroupTypeOption> TaskGroupTypeOptions
        {
            get => _taskGroupTypeOptions;
            set => SetProperty(ref _taskGroupTypeOptions, value);
        }

        public MvxObservableCollection<WarehouseOption> WarehouseOptions
        {
            get => _warehouseOptions;
            set => SetProperty(ref _warehouseOptions, value);
        }

        public MvxObservableCollection<ZoneOption> ZoneOptions
        {
            get => _zoneOptions;
            set => SetProperty(ref _zoneOptions, value);
        }

        public MvxObservableCollection<LocationVerticalPlaceOption> LocationVerticalPlaceOptions
        {
            get => _locationVerticalPlaceOptions;
            set => SetProperty(ref _locationVerticalPlaceOptions, value);
        }

        /// <summary>
        /// The update methods replace this collection with a new object, so a consumer that kept
        /// the old reference does not see the new carriers; it must bind to the property.
        /// </summary>
        public MvxObservableCollection<CarrierOption> CarrierOptions
        {
            get => _carrierOptions;
            set => SetProperty(ref _carrierOptions, value);
        }

        public MvxObservableCollection<SaleSourceOption> SaleSourceOptions
        {
            get => _saleSourceOptions;
            set => SetProperty(ref _saleSourceOptions, value);
        }

        public MvxObservableCollection<SaleTagOption> SaleTagOptions
        {
            get => _saleTasgOptions;
            set => SetProperty(ref _saleTasgOptions, value);
        }

        public MvxObservableCollection<SaleTypeOption> TaskTypePickSaleTypeOptions
        {
            get => _taskTypePickSaleTypeOptions;
            set => SetProperty(ref _taskTypePickSaleTypeOptions, value);
        }


        public bool ShowPartiallyAllocatedSales
        {
            get => _showPartiallyAllocatedSales;
            set => SetProperty(ref _showPartiallyAllocatedSales, value);
        }

        public bool ShowTasksFromOldestToEarliest
        {
            get => _showTasksFromOldestToEarliest;
            set => SetProperty(ref _showTasksFromOldestToEarliest, value);
        }

        public bool ShowAllocatedSales
        {
            get => _showAllocatedSales;
            set => SetProperty(ref _showAllocatedSales, value);
        }

        public bool ShowSingleSales
        {
            get => _showSingleSales;
            set => SetProperty(ref _showSingleSales, value);
        }

        public bool ShowMultiPickSales
        {
            get => _showMultiPickSales;
            set => SetProperty(ref _showMultiPickSales, value);
        }

        public bool ShowSalesWithSinglePieceOfProduct
        {
            get => _showSalesWithSinglePieceOfProduct;
            set => SetProperty(ref _showSalesWithSinglePieceOfProduct, value);
        }

        public bool ShowSalesWithMultiplePiecesOfProduct
        {
            get => _showSalesWithMultiplePiecesOfProduct;
            set => SetProperty(ref _showSalesWithMultiplePiecesOfProduct, value);
        }

        public bool EnableTaskGroupTypeFilterOnMobile
        {
            get => _enableTaskGroupTypeFilterOnMobile;
            set => SetProperty(ref _enableTaskGroupTypeFilterOnMobile, value);
        }

        public bool EnableWarehousesFilterOnMobile
        {
            get => _enableWarehousesFilterOnMobile;
            set => SetProperty(ref _enableWarehousesFilterOnMobile, value);
        }

        public bool EnableZonesFilterOnMobile
        {
            get => _enableZonesFilterOnMobile;
            set => SetProperty(ref _enableZonesFilterOnMobile, value);
        }

        public bool EnableLocationVerticalPlaceFilterOnMobile
        {
            get => _enableLocationVerticalPlaceFilterOnMobile;
            set => SetProperty(ref _enableLocationVerticalPlaceFilterOnMobile, value);
        }

        public bool EnablePickFilterOnMobile
        {
            get => _enablePickFilterOnMobile;
            set => SetProperty(ref _enablePickFilterOnMobile, value);
        }

        public bool EnableOtherFilterOnMobile
        {
            get => _enableOtherFilterOnMobile;
            set => SetProperty(ref _enableOtherFilterOnMobile, value);
        }

        public bool OperatorTaskGroupFilterTaskTypeShowPickMoveBasket
        {
            get => _operatorTaskGroupFilterTaskTypeShowPickMoveBasket;
            set => SetProperty(ref _operatorTaskGroupFilterTaskTypeShowPickMoveBasket, value);
        }

        public bool OperatorTaskGroupFilterTaskTypeShowPick
        {
            get => _operatorTaskGroupFilterTaskTypeShowPick;
            set => SetProperty(ref _operatorTaskGroupFilterTaskTypeShowPick, value);
        }

        /// <summary>
        /// Builds the DTO from four id lists and the two task-type switches. A list goes out empty
        /// when none of its options is unticked, that is, when all are ticked or the list is empty.
        /// </summary>
        public OperatorTasksFilterDto GetDtoModel()
        {
            // Example: with four task group types and two ticked, the DTO gets those two ids. With
            // all four ticked it gets an empty list, and with none ticked it also gets an empty
            // list, because Where finds no ticked option.
            return new OperatorTasksFilterDto(
                _taskGroupTypeOptions.Any(o => o.IsChecked == false)
                    ? _taskGroupTypeOptions.Where(o => o.IsChecked == true).Select(o => o.Id).ToList()
                    : new List<OperatorTaskGroupType>(),
                WarehouseOptions.Any(o => o.IsChecked == false)
                    ? WarehouseOptions.Where(x => x.IsChecked).Select(x => x.Id).ToList()
                    : new List<Guid>(),
                ZoneOptions.Any(o => o.IsChecked == false) ? ZoneOptions.Where(z => z.IsChecked).Select(z => z.Id).ToList() : new List<int>(),
                LocationVerticalPlaceOptions.Any(o => o.IsChecked == false)
                    ? LocationVerticalPlaceOptions.Where(z => z.IsChecked).Select(z => z.Id).ToList()
                    : new List<LocationVerticalPlace>(),
                OperatorTaskGroupFilterTaskTypeShowPickMoveBasket,
                OperatorTaskGroupFilterTaskTypeShowPick);
        }
    }
}
