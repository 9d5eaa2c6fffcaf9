/*
 * Turns a nullable server error code into exactly one localized pop-up. Each handled code picks a
 * localization key, the text is looked up through the localization service, and it is shown
 * through either Notify or NotifyLong on the notification service. ProcessErrorResponse covers
 * task, delivery, pick, register and control codes with fixed texts. ProcessMoveErrorResponse
 * covers move codes and can fill barcode placeholders or choose between two texts using the
 * server's error data dictionary. Both methods share only the two injected services, keep no state
 * between calls, and fall back to the generic unknown-error text when the code is null or not
 * handled.
 */
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using EasyStorage.Mobile.Core.Infrastructure.Notification;

namespace EasyStorage.Mobile.Core.Infrastructure.ApiError;

/// <summary>
/// Every path through either method ends in a single notification call and returns nothing, so
/// callers cannot tell which text was shown.
/// </summary>
public class ApiErrorProcessingService : IApiErrorProcessingService
{
    private readonly INotificationService _notificationService;
    private readonly ILocalizationService _localizationService;
    /// <summary>
    /// Both dependencies are stored as given and are the only state the class holds.
    /// </summary>
    public ApiErrorProcessingService(INotificationService notificationService, ILocalizationService localizationService)
    {
        _notificationService = notificationService;
        _localizationService = localizationService;
    }

    /// <summary>
    /// Maps a general error code to a fixed text, and no placeholders are ever filled. Example:
    /// DeliveryCouldntFindDelivery looks up delivery_process_delivery_doesnt_exist and shows it
    /// through NotifyLong.
    /// </summary>
    public void ProcessErrorResponse(BusinessLogicErrorCode? errorCode)
    {
        // A null code gives nothing to map, so the generic text is shown and the switch is
        // skipped.
        if (!errorCode.HasValue)
        {
            _notificationService.Notify(_localizationService.GetString("global_unknown_error"));
            return;
        }

        switch (errorCode)
        {
            // The task-state and lock codes down to LocationIsLocked all use the short Notify.
            case BusinessLogicErrorCode.OperatorTaskActionAssignedToUserWhereAnotherIsProcessingCanceledOrCompletedTask:
                _notificationService.Notify(_localizationService.GetString("operator_task_error_already_completed"));
                break;
            case BusinessLogicErrorCode.OperatorTaskErrorCanceled:
                _notificationService.Notify(_localizationService.GetString("operator_task_error_canceled"));
                break;
            case BusinessLogicErrorCode.TaskCompletedInThisTab:
                _notificationService.Notify(_localizationService.GetString("operator_task_error_already_assigned"));
                break;
            case BusinessLogicErrorCode.TaskNotFound:
                _notificationService.Notify(_localizationService.GetString("operator_task_error_doesnt_exist"));
                break;
            case BusinessLogicErrorCode.ContainerIsLocked:
                _notificationService.Notify(_localizationService.GetString("operator_task_error_container_is_locked"));
                break;
            case BusinessLogicErrorCode.LocationIsLocked:
                _notificationService.Notify(_localizationService.GetString("operator_task_error_location_is_locked"));
                break;
            // Delivery codes use the long form, except the putaway code below, which uses Notify.
            case BusinessLogicErrorCode.DeliveryCouldntFindDelivery:
                _notificationService.NotifyLong(_localizationService.GetString("delivery_process_delivery_doesnt_exist"));
                break;
            case BusinessLogicErrorCode.DeliveryDestinationZoneIsNotSelectedError:
                _notificationService.NotifyLong(_localizationService.GetString("delivery_process_destination_zone_is_not_selected"));
                break;
            case BusinessLogicErrorCode.DeliveryProgressNobodyIsAbleToPutawayContainer:
                _notificationService.Notify(_localizationService.GetString("delivery_process_cannot_create_putaway_no_free_location"));
                break;
            // From here to the register case, the stock, move and pick codes are all shown with
            // NotifyLong.
            case BusinessLogicErrorCode.ContainerOrLocationIsNotEnoughAvailableTotalStockQuantity:
                _notificationService.NotifyLong(_localizationService.GetString("move_product_not_enough_stock_available"));
                break;
            case BusinessLogicErrorCode.CannotMoveContainerFromCrdToOtherWarehouse:
                _notificationService.NotifyLong(_localizationService.GetString("move_container_from_crd_to_other_warehouse_is_not_allowed"));
                break;
            case BusinessLogicErrorCode.PickFinishErrorEmptyContainer:
                _notificationService.NotifyLong(_localizationService.GetString("pick_finish_container_cannot_finish_empty_container"));
                break;
            case BusinessLogicErrorCode.PickErrorEmptyBulkLocation:
                _notificationService.NotifyLong(_localizationService.GetString("move_product_error_on_bulk_location_there_is_no_container"));
                break;
            case BusinessLogicErrorCode.PickContainerIsNotEmpty:
                _notificationService.NotifyLong(_localizationService.GetString("pick_container_is_not_empty"));
                break;
            case BusinessLogicErrorCode.PickErrorDifferentProductThanSpecifiedInTask:
                _notificationService.NotifyLong(_localizationService.GetString("pick_different_product_than_specified_in_task_error"));
                break;
            // ProcessMoveErrorResponse also handles this code, with the same key and NotifyLong,
            // so either entry point shows the same text.
            case BusinessLogicErrorCode.MoveStorageIsLockedError:
                _notificationService.NotifyLong(_localizationService.GetString("move_storage_is_locked"));
                break;
            case BusinessLogicErrorCode.CannotRegisterProductOnContainerOnShelf:
                _notificationService.Notify(_localizationService.GetString("cannot_register_product_on_container_on_shelf"));
                break;
            // The two basket codes use the short form, while the two quantity codes after them use
            // the long form.
            case BusinessLogicErrorCode.ControlBasket_BasketNotOnDispatchZone:
                _notificationService.Notify(_localizationService.GetString("basket_cannot_be_controlled_because_basket_is_not_in_dispatch_zone"));
                break;
            case BusinessLogicErrorCode.ControlBasket_BasketUsedInCanceledSale:
                _notificationService.Notify(_localizationService.GetString("basket_cannot_be_controlled_because_basket_is_used_in_canceled_sale"));
                break;
            case BusinessLogicErrorCode.ControlDispatchPackageProductQuantityTooLowForDecrease:
                _notificationService.NotifyLong(_localizationService.GetString("control_in_selected_dispatch_package_there_is_not_enough_amount_of_product_to_be_decreased"));
                break;
            case BusinessLogicErrorCode.ControlCannotConfirmMoreThanPicked:
                _notificationService.NotifyLong(_localizationService.GetString("control_cannot_confirm_more_than_picked"));
                break;
            // These codes are named but fall through to default. Each shows the same short generic
            // text as any code that is not listed at all.
            case BusinessLogicErrorCode.OperatorTaskInProgressJustAssignedToCurrentUser:
            case BusinessLogicErrorCode.CannotAcceptBasketOnDispatchPackageBecauseBasketIsAlreadyOnAnotherDispatchPackage:
            case BusinessLogicErrorCode.CannotAcceptBasketOnDispatchPackageBecauseBasketIsUsedInCanceledSale:
            case BusinessLogicErrorCode.CannotAcceptProductOnDispatchPackageBecauseProductIsUsedThreeTimesOnDispatchPackage:
            case BusinessLogicErrorCode.CannotAcceptProductOnDispatchPackageBecauseSaleProductIsFullyPickedOnDispatchPackage:
            case BusinessLogicErrorCode.CannotAcceptProductOnDispatchPackageBecauseSaleIsCanceled:
            case BusinessLogicErrorCode.CannotAttachControlServiceCarrierWhenItHasListElement:
            case BusinessLogicErrorCode.ControlContainerUnknownProduct:
            case BusinessLogicErrorCode.ControlLocationUnknownProduct:
            case BusinessLogicErrorCode.ControlSaleProductNotMatches:
            case BusinessLogicErrorCode.CannotControlProductBecauseProductIsNotOnSale:
            // Catches every enum value not matched above.
            default:
                _notificationService.Notify(_localizationService.GetString("global_unknown_error"));
                break;
        }
    }

    /// <summary>
    /// Handles codes from move operations, where errorDataDictionary carries server values by key
    /// that some cases put into the text. A code outside the set below ends in the generic text
    /// even when ProcessErrorResponse has a specific message for it, so callers must pick the
    /// method that matches the operation.
    /// </summary>
    public void ProcessMoveErrorResponse(BusinessLogicErrorCode? errorCode, Dictionary<string, string> errorDataDictionary)
    {
        // Checked before the dictionary is read, so a null code shows the generic text whatever
        // the dictionary holds.
        if (!errorCode.HasValue)
        {
            _notificationService.Notify(_localizationService.GetString("global_unknown_error"));
            return;
        }
        
        switch (errorCode)
        {
            case BusinessLogicErrorCode.MoveLocationToLocationNotAllowedLocation:
                // TryGetValue leaves storageBarcode null when the key is missing, and the ?? turns
                // that into an empty string, so the placeholder is just removed from the text.
                // Example: with storageBarcode set to C-001, the %containerBarcode% token becomes
                // C-001.
                errorDataDictionary.TryGetValue("storageBarcode", out var storageBarcode);
                _notificationService.Notify(_localizationService.GetString("move_container_not_allowed_location_error").Replace("%containerBarcode%", storageBarcode ?? string.Empty));
                break;
            case BusinessLogicErrorCode.MovedContainerContainsInventory:
                // Reads the same storageBarcode key as the case above, but into a differently
                // named variable. All sections of one switch share a single scope, so reusing
                // storageBarcode would not compile.
                errorDataDictionary.TryGetValue("storageBarcode", out var containerBarcode);
                _notificationService.Notify(_localizationService.GetString("container_has_inventory_not_allowed_move").Replace("%containerBarcode%", containerBarcode ?? string.Empty));
                break;
            // Each of the three product-mismatch codes below has its own text: container against
            // shelf, shelf against shelf, and location against shelf.
            case BusinessLogicErrorCode.MoveLocationToLocationContainerProductAndShelfLocationProductAreNotTheSame:
                _notificationService.NotifyLong(_localizationService.GetString("move_container_error_different_products_on_container_and_shelf_location"));
                break;
            case BusinessLogicErrorCode.MoveLocationToLocationShelfLocationProductsAreNotTheSame:
                _notificationService.NotifyLong(_localizationService.GetString("move_container_error_different_products_on_shelf_location_and_shelf_location"));
                break;
            case BusinessLogicErrorCode.MoveLocationToLocationProductsOnLocationAndShelfLocationAreNotTheSame:
                _notificationService.NotifyLong(_localizationService.GetString("move_container_error_different_products_on_location_and_shelf_location"));
                break;
            case BusinessLogicErrorCode.MoveLocationToLocationCannotMoveLocationBecauseContainerContainsTooMuchProducts:
                _notificationService.NotifyLong(_localizationService.GetString("move_container_error_too_many_products_on_Container"));
                break;            
            case BusinessLogicErrorCode.MoveLocationToLocationSourceOrDestinationStorageDoesntExist:
                // Only the exact, case-sensitive value source selects the source text. Any other
                // result, including the null that ?. yields when the dictionary itself is null,
                // selects the destination text.
                if (errorDataDictionary?.GetValue("storageType") == "source")
                    _notificationService.NotifyLong(_localizationService.GetString("move_source_storage_doesnt_exist"));
                else
                    _notificationService.NotifyLong(_localizationService.GetString("move_destinatnion_storage_doesnt_exist"));
                break;
            case BusinessLogicErrorCode.MoveStorageIsLockedError:
                _notificationService.NotifyLong(_localizationService.GetString("move_storage_is_locked"));
                break;
            case BusinessLogicErrorCode.MoveLocationToLocationStocktakeCannotBeDoneForSomeContainers:
                // The presence of containerBarcode chooses between two texts. The container text
                // fills both %containerBarcode% and %locationBarcode%, while the location text
                // fills only %locationBarcode%.
                if(errorDataDictionary.ContainsKey("containerBarcode"))
                    _notificationService.NotifyLong(_localizationService.GetString("container_has_active_stocktake").Replace("%containerBarcode%", errorDataDictionary.GetValue("containerBarcode")).Replace("%locationBarcode%", errorDataDictionary.GetValue("locationBarcode")));
                else
                    _notificationService.NotifyLong(_localizationService.GetString("location_has_active_stocktake").Replace("%locationBarcode%", errorDataDictionary.GetValue("locationBarcode")));
                break;
            case BusinessLogicErrorCode.MoveSourceStorageAndDestinationStorageAreTheSame:
                _notificationService.NotifyLong(_localizationService.GetString("move_source_storage_and_destination_storage_are_the_same"));
                break;
            case BusinessLogicErrorCode.MoveDestinationStorageIsNotShelfOrContainer:
                _notificationService.NotifyLong(_localizationService.GetString("move_destination_storage_is_not_shelf_or_container"));
                break;
            case BusinessLogicErrorCode.MoveLocationToLocationNotAllProductExistsInDestinationOwner:
                _notificationService.NotifyLong(_localizationService.GetString("move_not_all_product_exists_in_destination_owner"));
                break;
            case BusinessLogicErrorCode.MoveNotAllowedRGsUsedInDispatch:
                _notificationService.NotifyLong(_localizationService.GetString("cannot_move_locked_storage_to_dispatch_zone"));
                break;
            case BusinessLogicErrorCode.CannotMoveLockedContainerToShelfLocation:
                _notificationService.NotifyLong(_localizationService.GetString("cannot_move_locked_container_to_shelf_location"));
                break;
            // Every code outside the move set above lands here and is shown with the short Notify,
            // although most move texts above use NotifyLong.
            default:
                _notificationService.Notify(_localizationService.GetString("global_unknown_error"));
                break;
        }
    }
}
