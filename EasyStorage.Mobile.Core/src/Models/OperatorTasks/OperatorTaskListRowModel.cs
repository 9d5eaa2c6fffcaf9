/*
 * Builds one display row for an operator task from the mobile API task model. The full constructor
 * copies ids, storages, zones, product, times and quantity, using null-conditional access to
 * flatten nullable sub-objects. It also works out the current user's assignment flags and text
 * color. It then calls the four static helpers, which switch on the task type and read the row's
 * own fields to produce the localized description, icon id, name and group name. The helpers use
 * the private services, so they only work on rows built with the full constructor. Several display
 * fields are never set here and keep their defaults until a caller assigns them.
 */
using EasyStorage.Common.Modules.OperatorTask.OperatorTask;
using EasyStorage.Common.Modules.Sale.MultiPick;
using EasyStorage.Common.Modules.Sale.Sale;
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Mobile.Core.Infrastructure.Colors;
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using EasyStorage.Mobile.Core.Infrastructure.Resources;
using EasyStorage.Mobile.Core.Modules.Sale.Sale.Services;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.Models;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System;
using EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView;

namespace EasyStorage.Mobile.Core.Models.OperatorTasks;

public class OperatorTaskListRowModel
{
    /// <summary>
    /// These services are kept only for the static helpers, which reach them through the model
    /// argument. They are null on rows made with the parameterless constructor.
    /// </summary>
    private readonly ILocalizationService _localizationService;
    private readonly IResourceService _resourceService;
    private readonly SaleIconService _saleIconService;

    /// <summary>
    /// Neither constructor fills this filter; callers assign it.
    /// </summary>
    public GetAllTasksFromGroupFilterModel TasksFromGroupFilter { get; set; }

    public List<string> SaleNumbers { get; set; }
    public Guid Id { get; set; }
    public Guid OperatorTaskGroupId { get; set; }
    public OperatorTaskType OperatorTaskTypeId { get; set; }
    public DateTime? LastModificationTime { get; set; }
    //Source
    public Guid? SourceStorageId { get; set; }
    public string SourceStorageBarcode { get; set; }
    public string SourceStorageLocationBarcode { get; set; }
    public StorageType? SourceStorageStorageTypeId { get; set; }
    /// <summary>
    /// The neighbour comparison flags are not computed in this class; they stay false until a
    /// caller sets them.
    /// </summary>
    public bool IsPreviousProductTheSame { get; set; }
    public bool IsPreviousSourceStorageTheSame { get; set; }
    public bool IsNextSourceStorageTheSame { get; set; }
    public int? SourceZoneId { get; set; }
    public string SourceZoneName { get; set; }
    public Guid? ProductId { get; set; }
    public int? ProductMeasurementUnitId { get; set; }
    public string ProductDisplayName { get; set; }
    public Guid? ProductOwnerId { get; set; }
    public int Quantity { get; set; }
    public Guid? DestinationStorageId { get; set; }
    public string DestinationStorageBarcode { get; set; }
    public StorageType? DestinationStorageStorageTypeId { get; set; }
    public string DestinationZoneName { get; set; }
    public DateTime? BeginTime { get; set; }
    public DateTime? EndTime { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public int DrawableId { get; set; }
    public bool IsUserTask { get; set; }
    public bool IsUserAssignedToTask { get; set; }
    public List<Guid> AssignedUsersIds { get; set; }
    /// <summary>
    /// This is set to the same localized string whether or not IsUserTask is true; the flag decides
    /// whether it matters.
    /// </summary>
    public string IsUserTaskText { get; set; }
    public bool IsFromBarcodeReader { get; set; }
    public int CountOfOperatorTasks { get; set; }
    /// <summary>
    /// True when the task has no source storage at all, or when the storage reports any nonzero
    /// IsDeleted value.
    /// </summary>
    public bool IsSourceStorageDeleted { get; set; }
    public SaleState SaleStateId { get; set; }
    public string SaleStateText { get; set; }
    public Color SaleStateColor { get; set; }
    public string CarrierName { get; set; }
    public int? DestinationStorageZoneId { get; set; }
    public double Weight { get; set; }
    public Guid? StocktakeId { get; set; }

    /// <summary>
    /// The constructor picks between the assigned-to-user color and white, based on
    /// IsUserAssignedToTask.
    /// </summary>
    public Color TextColor { get; set; }

    // Sum up task
    public bool IsLastTaskFromGroup { get; set; }
    public bool IsLastPickTaskFromGroupForUser { get; set; }
    public bool IsLastTaskFromGroupForUser { get; set; }
    public string TaskGroupName { get; set; }

    // Operator Task Group
    public MultiPickType? OperatorTaskGroupMultiPickTypeId { get; set; }
    /// <summary>
    /// None of the group state or sale state display fields are set by the constructor.
    /// </summary>
    public bool ShowOperatorTaskGroupState { get; set; }
    public bool ShowSaleState { get; set; }
    public string OperatorTaskGroupStateText { get; set; }
    public Color OperatorTaskGroupStateColor { get; set; }
    public string OperatorTaskGroupDescription { get; set; }

    /// <summary>
    /// This list is not filled here; a caller assigns it, typically from UserVisibleTask copies of
    /// the rows.
    /// </summary>
    public List<UserVisibleTask> AllUserVisibleTasksFromCurrentOperatorTaskGroup { get; set; }
    /// <summary>
    /// The position passed in by the caller, stored without checks.
    /// </summary>
    public int Index { get; set; }

    /// <summary>
    /// Leaves all three services null. Calling any static helper on such a row throws for every
    /// task type that the helper handles.
    /// </summary>
    public OperatorTaskListRowModel()
    {

    }

    /// <summary>
    /// The operatorTask and its OperatorTaskGroup must be non-null, because their ids are read
    /// directly. Storages, zones and the product may be null and then simply produce null fields.
    /// </summary>
    public OperatorTaskListRowModel(
        GetAllTasksFromGroupOperatorTaskModel operatorTask,
        SaleState saleStateId,
        Guid userId,
        ILocalizationService localizationService,
        IResourceService resourceService,
        IColorService colorService,
        SaleIconService saleIconService,
        int countOfOperatorTasks,
        int index)
    {
        _localizationService = localizationService;
        _resourceService = resourceService;
        _saleIconService = saleIconService;

        Id = operatorTask.Id;
        AssignedUsersIds = operatorTask.AssignedUsersIds;
        OperatorTaskGroupId = operatorTask.OperatorTaskGroup.Id;
        OperatorTaskTypeId = operatorTask.OperatorTaskTypeId;
        StocktakeId = operatorTask.StocktakeId;

        DestinationStorageId = operatorTask.DestinationStorage?.Id;
        DestinationStorageStorageTypeId = operatorTask.DestinationStorage?.StorageTypeId;
        DestinationStorageBarcode = operatorTask.DestinationStorage?.Barcode;
        DestinationZoneName = operatorTask.DestinationZone?.Name;

        // A null assignee list counts as not assigned instead of throwing.
        IsUserAssignedToTask = operatorTask.AssignedUsersIds != null && operatorTask.AssignedUsersIds.Contains(userId);
        // This compares the performer with the user. It is independent of the assignee list, so a
        // task can be assigned without being the user's own.
        IsUserTask = operatorTask.PerformerUserId == userId;
        IsUserTaskText = _localizationService.GetString("operator_task_is_user_task");
        ProductId = operatorTask.Product?.Id;
        ProductMeasurementUnitId = operatorTask.Product?.MeasurementUnitId;
        ProductDisplayName = operatorTask.Product?.ProductDisplayName;
        ProductOwnerId = operatorTask.Product?.OwnerId;
        SaleStateId = saleStateId;
        // Null when the group or its sales list is missing; the group-name helper treats that as
        // no sale numbers.
        SaleNumbers = operatorTask.OperatorTaskGroup?.OperatorTaskGroupSales?.Select(otg => otg.SaleNumber).ToList();
        SourceStorageId = operatorTask.SourceStorage?.Id;
        SourceStorageStorageTypeId = operatorTask.SourceStorage?.StorageTypeId;
        SourceStorageBarcode = operatorTask.SourceStorage?.Barcode;
        SourceStorageLocationBarcode = operatorTask.SourceStorage?.LocationBarcode;
        // A missing source storage is treated the same as a deleted one.
        IsSourceStorageDeleted = operatorTask.SourceStorage is null || operatorTask.SourceStorage.IsDeleted != 0;
        SourceZoneId = operatorTask.SourceZone?.Id;
        SourceZoneName = operatorTask.SourceZone?.Name;
        BeginTime = operatorTask.BeginTime;
        EndTime = operatorTask.EndTime;
        CarrierName = operatorTask.CarrierName;
        CountOfOperatorTasks = countOfOperatorTasks;
        DestinationStorageZoneId = operatorTask.DestinationZone?.Id;
        Index = index;
        LastModificationTime = operatorTask.LastModificationTime;
        Quantity = operatorTask.Quantity;
        TextColor = IsUserAssignedToTask ? colorService.GetColorByResourceId(colorService.TextColorForTaskAssignedToUser) : colorService.GetColorByResourceId(colorService.White);
        Weight = operatorTask.Weight;

        // These run last because each helper reads fields set above. For example, the description
        // needs the barcodes, zone names, quantity and product name to be in place already.
        Description = GetLocalizedTaskDescriptionStatic(this);
        DrawableId = GetDrawableStatic(this);
        Name = GetLocalizedTaskNameStatic(this);
        TaskGroupName = GetLocalizedTaskGroupNameStatic(this);
    }

    /// <summary>
    /// Maps each task type to a fixed localization key. Any type not listed returns an empty
    /// string.
    /// </summary>
    public static string GetLocalizedTaskNameStatic(OperatorTaskListRowModel model)
    {
        switch (model.OperatorTaskTypeId)
        {
            case OperatorTaskType.Putaway:
                return model._localizationService.GetString("operator_task_putaway");
            case OperatorTaskType.PickProduct:
                return model._localizationService.GetString("operator_task_pick_product");
            case OperatorTaskType.PickMoveWholeContainer:
                return model._localizationService.GetString("operator_task_pick_move_whole_container");
            case OperatorTaskType.PickMoveBasket:
                return model._localizationService.GetString("operator_task_pick_move_basket");
            case OperatorTaskType.Replenishment:
                return model._localizationService.GetString("operator_task_replenish");
            case OperatorTaskType.Stocktake:
                return model._localizationService.GetString("operator_task_stocktake");
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Only the three pick types get a group name. The %saleNumber% token becomes the sale numbers
    /// joined by semicolons, so sales 'S1' and 'S2' give 'S1;S2', and a null list gives an empty
    /// text. Other types return null.
    /// </summary>
    public static string GetLocalizedTaskGroupNameStatic(OperatorTaskListRowModel model)
    {
        switch (model.OperatorTaskTypeId)
        {
            case OperatorTaskType.PickProduct:
            case OperatorTaskType.PickMoveWholeContainer:
            case OperatorTaskType.PickMoveBasket:
                return
                    model._localizationService.GetString("operator_task_group_name_pick")
                        .Replace("%saleNumber%", string.Join(";", model.SaleNumbers ?? Enumerable.Empty<string>()));
            default:
                return default;
        }
    }

    /// <summary>
    /// Fills a type-specific template. string.Replace treats a null replacement as empty, so a
    /// missing barcode, zone or product name just removes its token.
    /// </summary>
    public static string GetLocalizedTaskDescriptionStatic(OperatorTaskListRowModel model)
    {
        // A task without a product counts as moving a whole container, which selects the putaway
        // container template.
        var containerAssigned = !model.ProductId.HasValue;

        switch (model.OperatorTaskTypeId)
        {
            case OperatorTaskType.Putaway:
                {
                    if (containerAssigned)
                    {
                        return model._localizationService.GetString("operator_task_putaway_container_description")
                            .Replace("%source%", model.SourceStorageBarcode).Replace("%source_zone%", model.SourceZoneName)
                            .Replace("%destination%", model.DestinationStorageBarcode)
                            .Replace("%destination_zone%", model.DestinationZoneName);
                    }
                    else
                    {
                        return model._localizationService.GetString("operator_task_putaway_product_description")
                            .Replace("%source%", model.SourceStorageBarcode).Replace("%source_zone%", model.SourceZoneName)
                            .Replace("%destination%", model.DestinationStorageBarcode)
                            .Replace("%destination_zone%", model.DestinationZoneName);
                    }
                }
            case OperatorTaskType.PickProduct:
                {
                    // Only a Container source uses the container template, which fills both
                    // container and location. Any other or null storage type uses the location
                    // template, where %location% is the source storage barcode itself.
                    if (model.SourceStorageStorageTypeId == StorageType.Container)
                    {
                        return model._localizationService.GetString("operator_task_pick_from_container_description")
                            .Replace("%quantity%", model.Quantity.ToString())
                            .Replace("%product%", model.ProductDisplayName)
                            .Replace("%container%", model.SourceStorageBarcode)
                            .Replace("%location%", model.SourceStorageLocationBarcode);
                    }
                    else
                    {
                        return model._localizationService.GetString("operator_task_pick_from_location_description")
                            .Replace("%quantity%", model.Quantity.ToString())
                            .Replace("%product%", model.ProductDisplayName)
                            .Replace("%location%", model.SourceStorageBarcode);
                    }
                }

            // Both move types share one template. The destination barcode appears only when a
            // destination storage id exists, and a carrier name 'Fast' becomes '(Fast)'. A null or
            // empty carrier name leaves nothing.
            case OperatorTaskType.PickMoveWholeContainer:
            case OperatorTaskType.PickMoveBasket:
                {
                    return model._localizationService.GetString("operator_task_move_container_description")
                        .Replace("%container%", model.SourceStorageBarcode)
                        .Replace("%sourceLocation%", model.SourceStorageLocationBarcode)
                        .Replace("%sourceZone%", model.SourceZoneName)
                        .Replace("%destinationLocation%", model.DestinationStorageId.HasValue ? model.DestinationStorageBarcode : string.Empty)
                        .Replace("%destinationZone%", model.DestinationZoneName)
                        .Replace("%carrierName%", string.IsNullOrEmpty(model.CarrierName) ? string.Empty : $"({model.CarrierName})");
                }

            // Replenishment shows the quantity, product and source container with its location and
            // zone. No destination is included.
            case OperatorTaskType.Replenishment:
                {
                    return model._localizationService.GetString("operator_task_replenishment_description")
                        .Replace("%quantity%", model.Quantity.ToString())
                        .Replace("%product%", model.ProductDisplayName)
                        .Replace("%sourceContainer%", model.SourceStorageBarcode)
                        .Replace("%sourceLocation%", model.SourceStorageLocationBarcode)
                        .Replace("%sourceZone%", model.SourceZoneName);
                }

            // Example: location barcode 'L1' with storage barcode 'C7' is read as container C7 in
            // L1. Equal barcodes, or a blank location barcode, mean the storage is the location
            // itself.
            case OperatorTaskType.Stocktake:
                {
                    // Check if the source storage is a location or container
                    var isContainer = !string.IsNullOrWhiteSpace(model.SourceStorageLocationBarcode)
                        && model.SourceStorageLocationBarcode != model.SourceStorageBarcode;

                    var locationName = isContainer ? model.SourceStorageLocationBarcode : model.SourceStorageBarcode;
                    // A blank product name falls back to a generic localized products text, so the
                    // %product% token never stays empty.
                    var productName = !string.IsNullOrWhiteSpace(model.ProductDisplayName)
                        ? model.ProductDisplayName
                        : model._localizationService.GetString("operator_task_stocktake_products_text");

                    // The container template also fills %containerName%; the location template
                    // fills only the product and location name.
                    return isContainer
                   ? model._localizationService.GetString("operator_task_stocktake_container_description")
                       .Replace("%product%", productName)
                       .Replace("%locationName%", locationName)
                       .Replace("%containerName%", model.SourceStorageBarcode)
                   : model._localizationService.GetString("operator_task_stocktake_location_description")
                       .Replace("%product%", productName)
                       .Replace("%locationName%", locationName);

                }
            default:
                {
                    return string.Empty;
                }
        }
    }

    /// <summary>
    /// Returns the icon id for the row. Pick tasks ask the sale icon service for its default pick
    /// icon, and both move types share the move drawable with replenishment. Unknown types give 0.
    /// </summary>
    public static int GetDrawableStatic(OperatorTaskListRowModel model)
    {
        switch (model.OperatorTaskTypeId)
        {
            case OperatorTaskType.Putaway:
                {
                    return model._resourceService.GetDrawableId("module_operator_task_type_item_putaway");
                }
            case OperatorTaskType.PickProduct:
                {
                    return model._saleIconService.GetDefaultPickIcon();
                }

            case OperatorTaskType.PickMoveWholeContainer:
            case OperatorTaskType.PickMoveBasket:
            case OperatorTaskType.Replenishment:
                {
                    return model._resourceService.GetDrawableId("module_operator_task_type_item_move");
                }

            case OperatorTaskType.Stocktake:
                {
                    return model._resourceService.GetDrawableId("module_operator_task_type_item_stocktake");
                }
            default:
                {
                    return 0;
                }
        }
    }
}
