/*
 * Turns a caught business exception into a formattable resource and can render that resource as
 * text. Format is the path that yields a string: it calls ToFormattableResource, which chooses one
 * resource getter by the exception's runtime type. Where a message needs details such as barcodes,
 * identifiers, dates, currency codes or error texts, that method first reads them from the
 * exception and converts them to strings. Neither member keeps state between calls, and the calls
 * need no order. An exception type with no matching arm is not given a generic message; it ends in
 * a NotImplementedException.
 */
using System;
using System.Collections.Generic;
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Shared.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors
{
    /// <summary>
    /// Has no fields and caches nothing, so each result depends only on the exception passed in and
    /// nothing has to be set up before the first call. Each business exception type the application
    /// can raise needs an arm in ToFormattableResource, or formatting it fails at run time.
    /// </summary>
    public static class ErrorFormatterService
    {
        /// <summary>
        /// Returns the resource without rendering it; Format does the rendering. Most arms call a
        /// getter with no arguments. The rest convert the exception's detail properties to strings
        /// first. Identifiers such as StorageId, DocumentId, ProductSetId, ShipmentId and Result go
        /// through their type's own ToString, while Error, Errors, barcodes and currency codes are
        /// passed unchanged. A null argument matches no type pattern, so control falls to the
        /// discard arm, and ex.GetType() there throws a NullReferenceException before any
        /// NotImplementedException can be built.
        /// </summary>
        public static FormattableResource ToFormattableResource(BusinessException ex)
        {
            // Arms are tried from top to bottom against the runtime type, and the first match
            // wins. The compiler rejects an arm that an earlier arm already covers, so a subtype
            // must sit above its base type. Dates become two-digit day, two-digit month and
            // four-digit year joined by literal dots, and a null date stays null. Arguments are
            // positional, so their order must follow the getter's parameters. The stocktake arm
            // uses the location-only message when ContainerBarcode is null. Blocking product codes
            // A and B join to "A, B". A null code list becomes an empty string, but null
            // MissingProductIds passes null.
            return ex switch
            {
                DestinationStorageBelongsToDifferentOwnerException => BusinessErrorsFormattableResource.GetDestinationStorageBelongsToDifferentOwner(),
                ProductDoesntExistException => BusinessErrorsFormattableResource.GetProductDoesntExist(),
                PurchaseProductsBelongToDifferentOwnerException => BusinessErrorsFormattableResource.GetPurchaseProductsBelongToDifferentOwner(),
                ProductMoveBetweenWarehousesDocumentPartiallyCreatedException => BusinessErrorsFormattableResource.GetProductMoveBetweenWarehousesDocumentPartiallyCreated(),
                CreateExpenseIncomeDocumentPartiallyCreatedException => BusinessErrorsFormattableResource.GetCreateExpenseIncomeDocumentPartiallyCreated(),
                OperatorTaskIsPendingForSourceStorageException => BusinessErrorsFormattableResource.GetOperatorTaskIsPendingForSourceStorage(),
                ThereIsNoFreeLocationInZoneForMultiPickSaleControlException => BusinessErrorsFormattableResource.GetThereIsNoFreeLocationInZoneForMultiPickSaleControl(),
                InSelectedDispatchPackageThereIsNotEnoughAmountOfProductToBeDecreasedException => BusinessErrorsFormattableResource.GetInSelectedDispatchPackageThereIsNotEnoughAmountOfProductToBeDecreased(),
                ControlCannotConfirmMoreThanPickedException => BusinessErrorsFormattableResource.GetControlCannotConfirmMoreThanPicked(),
                CannotStoreSameProductWithDifferentAttributesOnSameLocationException e => BusinessErrorsFormattableResource.GetCannotStoreSameProductWithDifferentAttributesOnSameLocation(e.NewExpirationDate?.ToString("dd.MM.yyyy"),
                    e.NewManufacturingDate?.ToString("dd.MM.yyyy"), e.NewBatchNumber, e.NewDeliveryNumber, e.ExistingManufacturingDate?.ToString("dd.MM.yyyy"),
                    e.ExistingExpirationDate?.ToString("dd.MM.yyyy"),
                    e.ExistingBatchNumber, e.ExistingDeliveryNumber),
                CannotReceiveProductsInAlreadyReceivedDeliveryException => BusinessErrorsFormattableResource.GetCannotReceiveProductsInAlreadyReceivedDelivery(),
                OperatorTaskAssignedToDifferentUserException => BusinessErrorsFormattableResource.GetOperatorTaskAssignedToDifferentUser(),
                OperatorTaskAlreadyCompletedException => BusinessErrorsFormattableResource.GetOperatorTaskAlreadyCompleted(),
                OperatorTaskDoesntExistException => BusinessErrorsFormattableResource.GetOperatorTaskDoesntExist(),
                OperatorTaskCanceledException => BusinessErrorsFormattableResource.GetOperatorTaskCanceled(),
                ContainerIsLockedException => BusinessErrorsFormattableResource.GetContainerIsLocked(),
                DeliveryDoesntExistException => BusinessErrorsFormattableResource.GetDeliveryDoesntExist(),
                DeliveryDestinationZoneIsNotSelectedException => BusinessErrorsFormattableResource.GetDeliveryDestinationZoneIsNotSelected(),
                CannotCreatePutawayTaskNoFreeLocationException => BusinessErrorsFormattableResource.GetCannotCreatePutawayTaskNoFreeLocation(),
                NotEnoughStockAvailableInStorageException => BusinessErrorsFormattableResource.GetNotEnoughStockAvailableInStorage(),
                CannotFinishEmptyContainerDuringPickingException => BusinessErrorsFormattableResource.GetCannotFinishEmptyContainerDuringPicking(),
                ScannedProductIdDoesNotMatchWithProductIdInTaskException => BusinessErrorsFormattableResource.GetScannedProductIdDoesNotMatchWithProductIdInTask(),
                StorageIsLockedException e => BusinessErrorsFormattableResource.GetStorageIsLocked(e.StorageType, e.StorageId.ToString()),
                ContainerIsNotEmptyException => BusinessErrorsFormattableResource.GetContainerIsNotEmpty(),
                ContainerHoldsProductsNotIncludedInTaskException => BusinessErrorsFormattableResource.GetContainerHoldsProductsNotIncludedInTask(),
                ContainerDoesNotHoldProductFromTaskException => BusinessErrorsFormattableResource.GetContainerDoesNotHoldProductFromTask(),
                ScannedContainerIdDoesNotMatchWithContainerIdInTaskException => BusinessErrorsFormattableResource.GetScannedContainerIdDoesNotMatchWithContainerIdInTask(),
                MoveManySkuFromLocationToShelfLocationIsNotAllowedException => BusinessErrorsFormattableResource.GetMoveManySkuFromLocationToShelfLocationIsNotAllowed(),
                MoveAllProductsFromBulkLocationIsNotAllowedException => BusinessErrorsFormattableResource.GetMoveAllProductsFromBulkLocationIsNotAllowed(),
                MoveProductToDispatchZoneIsNotAllowedException => BusinessErrorsFormattableResource.GetMoveProductToDispatchZoneIsNotAllowed(),
                MoveDestinationStorageMustBeLocationException => BusinessErrorsFormattableResource.GetMoveDestinationStorageMustBeLocation(),
                MoveSourceStorageIsEmptyException => BusinessErrorsFormattableResource.GetMoveSourceStorageIsEmpty(),
                MoveContainerOnLocationIsAlreadyOtherContainerException e => BusinessErrorsFormattableResource.GetMoveContainerOnLocationIsAlreadyOtherContainer(e.StorageBarcode),
                MoveOnShelfLocationThereIsDifferentSkusThanOnContainerException => BusinessErrorsFormattableResource.GetMoveOnShelfLocationThereIsDifferentSkusThanOnContainer(),
                MoveOnShelfLocationThereIsDifferentSkusThanOnShelfLocationException => BusinessErrorsFormattableResource.GetMoveOnShelfLocationThereIsDifferentSkusThanOnShelfLocation(),
                MoveOnShelfLocationThereIsDifferentSkusThanOnLocationException => BusinessErrorsFormattableResource.GetMoveOnShelfLocationThereIsDifferentSkusThanOnLocation(),
                MoveContainerMoveManySkuFromContainerToShelfLocationIsNotAllowedException => BusinessErrorsFormattableResource.
                    GetMoveContainerMoveManySkuFromContainerToShelfLocationIsNotAllowed(),
                MoveStorageDoesntExistException e => BusinessErrorsFormattableResource.GetMoveStorageDoesntExist(e.StorageType, e.StorageId.ToString()),
                StorageHasActiveStocktakeException e => e.ContainerBarcode is null
                    ? BusinessErrorsFormattableResource.GetStorageHasActiveStocktakeLocation(e.LocationBarcode)
                    : BusinessErrorsFormattableResource.GetStorageHasActiveStocktakeContainer(e.ContainerBarcode, e.LocationBarcode),
                MoveSourceStorageAndDestinationStorageAreTheSameException => BusinessErrorsFormattableResource.GetMoveSourceStorageAndDestinationStorageAreTheSame(),
                MoveDestinationStorageIsNotShelfOrContainerException => BusinessErrorsFormattableResource.GetMoveDestinationStorageIsNotShelfOrContainer(),
                MovementBetweenEmptyOwnerAndOtherOwnerWithoutProductIdInOwnerWarehouseException e => BusinessErrorsFormattableResource.GetMovementBetweenEmptyOwnerAndOtherOwnerWithoutProductIdInOwnerWarehouse(string.Join(", ", e.ProductCodesThatBlockMoves ?? new List<string>())),
                CreateMultiPickAtLeastOneSaleIsAlreadyInMultiGroupException => BusinessErrorsFormattableResource.GetCreateMultiPickAtLeastOneSaleIsAlreadyInMultiGroup(),
                CreateMultiPickAtLeastOneSaleIsInNotAllocatedStateException => BusinessErrorsFormattableResource.GetCreateMultiPickAtLeastOneSaleIsInNotAllocatedState(),
                ChangeProductInventoryRequestNotEnoughProductOnLocationException => BusinessErrorsFormattableResource.GetChangeProductInventoryRequestNotEnoughProductOnLocation(),
                ConvertProductNoChangesException => BusinessErrorsFormattableResource.GetConvertProductNoChanges(),
                DhlCodIsNotAvailableWithConnectPlusProductException => BusinessErrorsFormattableResource.GetDhlCodIsNotAvailableWithConnectPlusProduct(),
                DhlDomesticCodRequiresInsuranceException => BusinessErrorsFormattableResource.GetDhlDomesticCodRequiresInsurance(),
                DhlInternationalInsuranceExchangeRateNotAvailableForCountryException => BusinessErrorsFormattableResource.
                    GetDhlInternationalInsuranceExchangeRateNotAvailableForCountry(),
                DhlInternationalProductNotConfiguredException => BusinessErrorsFormattableResource.GetDhlInternationalProductNotConfigured(),
                DhlLabelGenerationFailedException e => BusinessErrorsFormattableResource.GetDhlLabelGenerationFailed(e.Error),
                DhlShipmentCreationFailedException e => BusinessErrorsFormattableResource.GetDhlShipmentCreationFailed(e.Error),
                DocumentDoesntExistException => BusinessErrorsFormattableResource.GetDocumentDoesntExist(),
                EasyStorageFetchStockItemsFromExternalIntegrationException => BusinessErrorsFormattableResource.GetEasyStorageFetchStockItemsFromExternalIntegration(),
                ExchangeRateNotFoundException e => BusinessErrorsFormattableResource.GetExchangeRateNotFound(e.SourceCurrency, e.TargetCurrency),
                ExternalIntegrationDefaultTargetDocumentTypeNotFoundException => BusinessErrorsFormattableResource.GetExternalIntegrationDefaultTargetDocumentTypeNotFound(),
                ExternalIntegrationDocumentAlreadyConfirmedException => BusinessErrorsFormattableResource.GetExternalIntegrationDocumentAlreadyConfirmed(),
                ExternalIntegrationDocumentCategoryNameFieldForDocumentCreatedByWmsDoesNotExistException => BusinessErrorsFormattableResource.
                    GetExternalIntegrationDocumentCategoryNameFieldForDocumentCreatedByWmsDoesNotExist(),
                ExternalIntegrationDocumentNotConfirmedYetException => BusinessErrorsFormattableResource.GetExternalIntegrationDocumentNotConfirmedYet(),
                ExternalIntegrationDocumentNotFoundException e => BusinessErrorsFormattableResource.GetExternalIntegrationDocumentNotFound(e.DocumentId.ToString()),
                ExternalIntegrationDocumentSerieDoesNotExistException => BusinessErrorsFormattableResource.GetExternalIntegrationDocumentSerieDoesNotExist(),
                ExternalIntegrationNoDocumentDataForFirstImportException => BusinessErrorsFormattableResource.GetExternalIntegrationNoDocumentDataForFirstImport(),
                ExternalIntegrationOrderAlreadyRealizedException => BusinessErrorsFormattableResource.GetExternalIntegrationOrderAlreadyRealized(),
                ExternalIntegrationProductSetHasComponenetsWithNotSupportedQuantityException e => BusinessErrorsFormattableResource.
                    GetExternalIntegrationProductSetHasComponenetsWithNotSupportedQuantity(e.ProductSetId.ToString()),
                ExternalIntegrationProductSetHasMoreComponentsInRecipeThanPossibleToFetchFromDbException e => BusinessErrorsFormattableResource.
                    GetExternalIntegrationProductSetHasMoreComponentsInRecipeThanPossibleToFetchFromDb(e.ProductSetId.ToString()),
                ExternalIntegrationProductSetIsComponentOfItselfException e => BusinessErrorsFormattableResource.
                    GetExternalIntegrationProductSetIsComponentOfItself(e.ProductSetId.ToString()),
                ExternalIntegrationShipmentNotConfirmedException e => BusinessErrorsFormattableResource.GetExternalIntegrationShipmentNotConfirmed(e.ShipmentId.ToString()),
                ExternalIntegrationWarehouseNotFoundException => BusinessErrorsFormattableResource.GetExternalIntegrationWarehouseNotFound(),
                ExternalIntegrationWmsActionFieldDoesNotExistException => BusinessErrorsFormattableResource.GetExternalIntegrationWmsActionFieldDoesNotExist(),
                ExternalIntegrationWmsActionFieldInWmsValueDoesNotExistException => BusinessErrorsFormattableResource.GetExternalIntegrationWmsActionFieldInWmsValueDoesNotExist(),
                ExternalIntegrationWmsActionFieldSendtoWmsValueDoesNotExistException => BusinessErrorsFormattableResource.GetExternalIntegrationWmsActionFieldSendtoWmsValueDoesNotExist(),
                ExternalIntegrationWmsNumberFieldDoesNotExistException => BusinessErrorsFormattableResource.GetExternalIntegrationWmsNumberFieldDoesNotExist(),
                ExternalIntegrationWmsParcelTrackingNumbersFieldDoesNotExistException => BusinessErrorsFormattableResource.GetExternalIntegrationWmsParcelTrackingNumbersFieldDoesNotExist(),
                ExternalIntegrationWmsStateFieldDoesNotExistException => BusinessErrorsFormattableResource.GetExternalIntegrationWmsStateFieldDoesNotExist(),
                FloatingLocationCanBeChangedOnlyOnEmptyLocationException => BusinessErrorsFormattableResource.GetFloatingLocationCanBeChangedOnlyOnEmptyLocation(),
                FloatingLocationCannotMixDifferentOwnersException => BusinessErrorsFormattableResource.GetFloatingLocationCannotMixDifferentOwners(),
                FloatingLocationDefaultWarehouseCannotBeDeletedException => BusinessErrorsFormattableResource.GetFloatingLocationDefaultWarehouseCannotBeDeleted(),
                FloatingLocationDefaultWarehouseRequiredException => BusinessErrorsFormattableResource.GetFloatingLocationDefaultWarehouseRequired(),
                FloatingLocationMustBeInAllowedZoneTypeException => BusinessErrorsFormattableResource.GetFloatingLocationMustBeInAllowedZoneType(),
                FloatingLocationOwnerHasNoMainWarehouseException => BusinessErrorsFormattableResource.GetFloatingLocationOwnerHasNoMainWarehouse(),
                InvalidSaleValueException => BusinessErrorsFormattableResource.GetInvalidSaleValue(),
                MoveInventoryInventoryDoestExistException => BusinessErrorsFormattableResource.GetMoveInventoryInventoryDoestExist(),
                NoExchangeRateProviderConfiguredForTargetCurrencyException e => BusinessErrorsFormattableResource.GetNoExchangeRateProviderConfiguredForTargetCurrency(e.TargetCurrency),
                EasyStorageProductLinesMergeMissingProductsException e => BusinessErrorsFormattableResource.
                    GetEasyStorageProductLinesMergeMissingProducts(e.MissingProductIds != null ? string.Join(", ", e.MissingProductIds) : null),
                StocktakeBetweenOwnersIsNotAllowedException => BusinessErrorsFormattableResource.GetStocktakeBetweenOwnersIsNotAllowed(),
                StocktakeIsNotAllowedInZoneException => BusinessErrorsFormattableResource.GetStocktakeIsNotAllowedInZone(),
                XlLoginFailedException e => BusinessErrorsFormattableResource.GetXlLoginFailed(e.Result.ToString(), e.Error),
                XlLogoutFailedException e => BusinessErrorsFormattableResource.GetXlLogoutFailed(e.Result.ToString(), e.Error),
                CannotCreatePackagesException e => BusinessErrorsFormattableResource.GetCannotCreatePackages(e.Errors),
                ConcurrencyErrorException => BusinessErrorsFormattableResource.GetConcurrencyError(),
                ConvertProductWholeInventoryRequiredException => BusinessErrorsFormattableResource.GetConvertProductWholeInventoryRequired(),
                UpdateErrorException => BusinessErrorsFormattableResource.GetUpdateError(),
                _ => throw new NotImplementedException($"BusinessException of type {ex.GetType().FullName} is not implemented")
            };
        }

        /// <summary>
        /// Converts the exception and renders it in one step, for callers that only need the final
        /// text. It catches nothing, so two exceptions reach the caller unchanged: the
        /// NotImplementedException for an unmapped exception type and the NullReferenceException
        /// for a null argument. It goes through ToFormattableResource, so it always picks the same
        /// message and arguments as that method for the same exception.
        /// </summary>
        public static string Format(BusinessException ex)
        {
            // The resource is created, rendered by its own Format method and then dropped. Every
            // call repeats the type match and builds a fresh resource.
            return ToFormattableResource(ex).Format();
        }
    }
}
