/*
 * Builds FormattableResource values, each pairing a fixed string key with the named string
 * arguments that fill it. Every static method either creates a new Dictionary from its parameters
 * or passes null when it takes no parameters, then hands the key and the dictionary to the
 * FormattableResource constructor. The class has no fields, so its methods share no state, need no
 * call order, and return a new object on each call. Many keys come in families for one step, such
 * as ...AllStarted, ...AllFinished, ...AllError and ...AllDetails, and each member of a family is
 * built by its own method.
 */
using System.Collections.Generic;
using EasyStorage.Common.Models;

namespace EasyStorage.Common.Modules.Configuration.Integration.Resources;

#pragma warning disable SA1204
/// <summary>
/// Static, with no fields or static constructor, so nothing has to be set up before the first call.
/// In every method the key string equals the method name without its Get prefix. Keeping that match
/// when adding a method lets a key be traced to its factory by name alone.
/// </summary>
public static class IntegrationLogDescriptionFormattableResource
{
    /// <summary>
    /// The string "reference" in the initializer is what goes into the dictionary; the C# parameter
    /// name is not stored, so renaming the parameter alone leaves the output unchanged. For
    /// example, GetCustomerImport("C-17") yields key CustomerImport with reference mapped to
    /// "C-17".
    /// </summary>
    public static FormattableResource GetCustomerImport(string reference) => new("CustomerImport", new Dictionary<string, string>()
    {
        { "reference", reference },
    });

    /// <summary>
    /// Dictionary values may be null, so a null countryIsoCode is stored as is rather than rejected
    /// here. Only a null key would make Add throw, and every key in this class is a literal.
    /// </summary>
    public static FormattableResource GetCustomerImportErrorInvalidCountryIsoCode(string countryIsoCode) => new("CustomerImportErrorInvalidCountryIsoCode", new Dictionary<string, string>()
    {
        { "countryIsoCode", countryIsoCode },
    });

    /// <summary>
    /// The type argument is copied into the dictionary unchanged as text. An enum or numeric code
    /// the caller holds has to be turned into a string before the call, and that conversion decides
    /// what ends up under "type".
    /// </summary>
    public static FormattableResource GetDeliveryCreateDocument(string type) => new("DeliveryCreateDocument", new Dictionary<string, string>()
    {
        { "type", type },
    });

    /// <summary>
    /// Each collection-initializer entry is an Add call. A repeated key inside one initializer
    /// would throw ArgumentException when the method runs, not when it compiles, so every key
    /// within a single method must stay distinct.
    /// </summary>
    public static FormattableResource GetDeliveryCreateDocumentError(string type, string error) => new("DeliveryCreateDocumentError", new Dictionary<string, string>()
    {
        { "type", type },
        { "error", error },
    });

    /// <summary>
    /// Both arguments are plain strings, so swapping type and id at a call site still compiles but
    /// files each value under the other key. For example, an id of 512 must be passed as "512" in
    /// the second position.
    /// </summary>
    public static FormattableResource GetDeliveryCreateMissingDocumentError(string type, string id) => new("DeliveryCreateMissingDocumentError", new Dictionary<string, string>()
    {
        { "type", type },
        { "id", id },
    });

    /// <summary>
    /// This uses the same "reference" argument key as the customer, purchase, sale and supplier
    /// entries. Only the resource key tells them apart, so a shared argument name does not merge
    /// their meaning.
    /// </summary>
    public static FormattableResource GetLocationImport(string reference) => new("LocationImport", new Dictionary<string, string>()
    {
        { "reference", reference },
    });

    /// <summary>
    /// Methods without parameters pass null instead of an empty dictionary. Code reading the
    /// arguments of this resource therefore sees null, not an empty collection, and has to handle
    /// that case.
    /// </summary>
    public static FormattableResource GetLocationImportLocationAlreadyExists() => new("LocationImportLocationAlreadyExists", null);

    /// <summary>
    /// A single product reference is stored under "reference". This is the same argument name the
    /// location import entry uses, even though the value here identifies a product.
    /// </summary>
    public static FormattableResource GetLocationImportInventoryMissingProduct(string reference) => new("LocationImportInventoryMissingProduct", new Dictionary<string, string>()
    {
        { "reference", reference },
    });

    /// <summary>
    /// The two references go under separate keys, locationReference and productReference. A call
    /// like GetLocationImportInventoryHasPendingTasks("L-3", "P-9") maps locationReference to "L-3"
    /// and productReference to "P-9"; reversed arguments would still compile.
    /// </summary>
    public static FormattableResource GetLocationImportInventoryHasPendingTasks(string locationReference, string productReference) => new("LocationImportInventoryHasPendingTasks", new Dictionary<string, string>()
    {
        { "locationReference", locationReference },
        { "productReference", productReference },
    });

    /// <summary>
    /// The Started and Finished entries carry no arguments. Each call still creates a separate
    /// FormattableResource, so two calls never return the same instance.
    /// </summary>
    public static FormattableResource GetLocationImportAllStarted() => new("LocationImportAllStarted", null);

    public static FormattableResource GetLocationImportAllFinished() => new("LocationImportAllFinished", null);

    /// <summary>
    /// The error text is stored verbatim, for example an exception message. No trimming, length
    /// limit or escaping is applied here, so what the caller passes is exactly what is stored.
    /// </summary>
    public static FormattableResource GetLocationImportAllError(string error) => new("LocationImportAllError", new Dictionary<string, string>()
    {
        { "error", error },
    });

    /// <summary>
    /// The count is text, not a number. A caller holding 1250 locations passes "1250", and any
    /// digit grouping or culture formatting is fixed by the caller before this method runs.
    /// </summary>
    public static FormattableResource GetLocationImportAllDetails(string count) => new("LocationImportAllDetails", new Dictionary<string, string>()
    {
        { "count", count },
    });

    /// <summary>
    /// Three entries are added in the order reference, code, barcode. The product-set import and
    /// the document-import product-set entries further down use the same three key names, so the
    /// same values can be passed to each.
    /// </summary>
    public static FormattableResource GetProductImport(string reference, string code, string barcode) => new("ProductImport", new Dictionary<string, string>()
    {
        { "reference", reference },
        { "code", code },
        { "barcode", barcode },
    });

    public static FormattableResource GetProductImportProductExists() => new("ProductImportProductExists", null);

    /// <summary>
    /// Only the code is recorded under "code"; the barcode and reference of the clashing product
    /// are not part of this resource.
    /// </summary>
    public static FormattableResource GetProductImportDuplicateCode(string code) => new("ProductImportDuplicateCode", new Dictionary<string, string>()
    {
        { "code", code },
    });

    /// <summary>
    /// Stores the failure text under the lower-case "error" key, like most error entries in this
    /// class. The later carrier-specific entries use "Error" with a capital letter instead.
    /// </summary>
    public static FormattableResource GetProductImportError(string error) => new("ProductImportError", new Dictionary<string, string>()
    {
        { "error", error },
    });

    /// <summary>
    /// Insert and Update are separate parameterless keys. Which one is built for a product is
    /// decided by the caller; nothing here inspects the product.
    /// </summary>
    public static FormattableResource GetProductImportProductInsert() => new("ProductImportProductInsert", null);

    public static FormattableResource GetProductImportProductUpdate() => new("ProductImportProductUpdate", null);

    /// <summary>
    /// The weight, size and product-measurement entries all use the argument key "symbol". Only the
    /// resource key records which kind of symbol failed, so callers must pick the matching method.
    /// </summary>
    public static FormattableResource GetProductImportInvalidWeightSymbol(string symbol) => new("ProductImportInvalidWeightSymbol", new Dictionary<string, string>()
    {
        { "symbol", symbol },
    });

    public static FormattableResource GetProductImportInvalidSizeSymbol(string symbol) => new("ProductImportInvalidSizeSymbol", new Dictionary<string, string>()
    {
        { "symbol", symbol },
    });

    public static FormattableResource GetProductImportInvalidProductMeasurementSymbol(string symbol) => new("ProductImportInvalidProductMeasurementSymbol", new Dictionary<string, string>()
    {
        { "symbol", symbol },
    });

    /// <summary>
    /// The stock-items family mirrors the location family: Started and Finished take no arguments,
    /// AllError takes error text, and AllDetails takes a count already formatted as a string.
    /// </summary>
    public static FormattableResource GetStockItemsImportAllStarted() => new("StockItemsImportAllStarted", null);

    public static FormattableResource GetStockItemsImportAllFinished() => new("StockItemsImportAllFinished", null);

    public static FormattableResource GetStockItemsImportAllError(string error) => new("StockItemsImportAllError", new Dictionary<string, string>()
    {
        { "error", error },
    });

    /// <summary>
    /// For example, 830 imported stock items are passed as "830". The method does not check that
    /// the text is numeric.
    /// </summary>
    public static FormattableResource GetStockItemsImportAllDetails(string count) => new("StockItemsImportAllDetails", new Dictionary<string, string>()
    {
        { "count", count },
    });

    /// <summary>
    /// Like the other import entries, this takes only the reference; all other purchase data stays
    /// with the caller.
    /// </summary>
    public static FormattableResource GetPurchaseImport(string reference) => new("PurchaseImport", new Dictionary<string, string>()
    {
        { "reference", reference },
    });

    public static FormattableResource GetPurchaseImportPurchaseAlreadyExists() => new("PurchaseImportPurchaseAlreadyExists", null);

    /// <summary>
    /// The warehouse, supplier and product checks for purchases each have their own resource key
    /// but share the argument key "reference". The caller decides which reference value goes in.
    /// </summary>
    public static FormattableResource GetPurchaseImportInvalidWarehouse(string reference) => new("PurchaseImportInvalidWarehouse", new Dictionary<string, string>()
    {
        { "reference", reference },
    });

    public static FormattableResource GetPurchaseImportMissingSupplier(string reference) => new("PurchaseImportMissingSupplier", new Dictionary<string, string>()
    {
        { "reference", reference },
    });

    public static FormattableResource GetPurchaseImportMissingProduct(string reference) => new("PurchaseImportMissingProduct", new Dictionary<string, string>()
    {
        { "reference", reference },
    });

    public static FormattableResource GetPurchaseImportAllStarted() => new("PurchaseImportAllStarted", null);

    public static FormattableResource GetPurchaseImportAllFinished() => new("PurchaseImportAllFinished", null);

    /// <summary>
    /// This is the whole-run error for purchases. PurchaseImportError further down is a different
    /// key with the same single "error" argument, so callers must choose between the run-level and
    /// the per-item entry.
    /// </summary>
    public static FormattableResource GetPurchaseImportAllError(string error) => new("PurchaseImportAllError", new Dictionary<string, string>()
    {
        { "error", error },
    });

    /// <summary>
    /// The sale family uses the same shape as the purchase family. The entries for a missing
    /// invoice customer, shipping customer, carrier service type, product and sale source type each
    /// take one reference.
    /// </summary>
    public static FormattableResource GetSaleImport(string reference) => new("SaleImport", new Dictionary<string, string>()
    {
        { "reference", reference },
    });

    public static FormattableResource GetSaleImportError(string error) => new("SaleImportError", new Dictionary<string, string>()
    {
        { "error", error },
    });

    public static FormattableResource GetSaleImportSaleAlreadyExists() => new("SaleImportSaleAlreadyExists", null);

    public static FormattableResource GetSaleImportInvalidWarehouse(string reference) => new("SaleImportInvalidWarehouse", new Dictionary<string, string>()
    {
        { "reference", reference },
    });

    public static FormattableResource GetSaleImportMissingInvoiceCustomer(string reference) => new("SaleImportMissingInvoiceCustomer", new Dictionary<string, string>()
    {
        { "reference", reference },
    });

    public static FormattableResource GetSaleImportMissingShippingCustomer(string reference) => new("SaleImportMissingShippingCustomer", new Dictionary<string, string>()
    {
        { "reference", reference },
    });

    public static FormattableResource GetSaleImportMissingCarrierServiceType(string reference) => new("SaleImportMissingCarrierServiceType", new Dictionary<string, string>()
    {
        { "reference", reference },
    });

    public static FormattableResource GetSaleImportMissingProduct(string reference) => new("SaleImportMissingProduct", new Dictionary<string, string>()
    {
        { "reference", reference },
    });

    public static FormattableResource GetSaleImportAllStarted() => new("SaleImportAllStarted", null);

    public static FormattableResource GetSaleImportAllFinished() => new("SaleImportAllFinished", null);

    /// <summary>
    /// Unlike the location, stock-item and carrier families, the sale count entry's key ends in
    /// AllFinishedDetails. A caller looking for SaleImportAllDetails has no such factory and must
    /// use this one, again passing the count as text.
    /// </summary>
    public static FormattableResource GetSaleImportAllFinishedDetails(string count) => new("SaleImportAllFinishedDetails", new Dictionary<string, string>()
    {
        { "count", count },
    });

    public static FormattableResource GetSaleImportAllError(string error) => new("SaleImportAllError", new Dictionary<string, string>()
    {
        { "error", error },
    });

    public static FormattableResource GetSaleImportSaleNotImported() => new("SaleImportSaleNotImported", null);

    /// <summary>
    /// SaleStateUpdate and SaleStateUpdateExternalState both store their value under "state". They
    /// differ only in the resource key, so the choice of method is what separates an internal state
    /// from an external one.
    /// </summary>
    public static FormattableResource GetSaleStateUpdate(string state) => new("SaleStateUpdate", new Dictionary<string, string>()
    {
        { "state", state },
    });

    public static FormattableResource GetSaleStateUpdateExternalState(string state) => new("SaleStateUpdateExternalState", new Dictionary<string, string>()
    {
        { "state", state },
    });

    public static FormattableResource GetSaleStateUpdateError(string error) => new("SaleStateUpdateError", new Dictionary<string, string>()
    {
        { "error", error },
    });

    /// <summary>
    /// Same single "error" argument as SaleStateUpdateError, but a separate resource key. This lets
    /// the note-fetch failure be told apart from a general state-update failure.
    /// </summary>
    public static FormattableResource GetSaleStateUpdateGetNoteError(string error) => new("SaleStateUpdateGetNoteError", new Dictionary<string, string>()
    {
        { "error", error },
    });

    /// <summary>
    /// This key, StocktakeDocumentsCreate, is plural. GetStocktakeDocumentCreate further down
    /// builds the singular StocktakeDocumentCreate, and the two keys are not interchangeable even
    /// though both take only type.
    /// </summary>
    public static FormattableResource GetStocktakeDocumentsCreate(string type) => new("StocktakeDocumentsCreate", new Dictionary<string, string>()
    {
        { "type", type },
    });

    /// <summary>
    /// Keys are added as type then error, the same pair used by the delivery, converted-product and
    /// movement document error entries.
    /// </summary>
    public static FormattableResource GetStocktakeDocumentCreateError(string type, string error) => new("StocktakeDocumentCreateError", new Dictionary<string, string>()
    {
        { "type", type },
        { "error", error },
    });

    public static FormattableResource GetSupplierImport(string reference) => new("SupplierImport", new Dictionary<string, string>()
    {
        { "reference", reference },
    });

    public static FormattableResource GetSupplierImportSupplierAlreadyExists() => new("SupplierImportSupplierAlreadyExists", null);

    /// <summary>
    /// Only the carrier Started entry carries a country code. The Finished entry takes no
    /// arguments, so the country is not repeated there.
    /// </summary>
    public static FormattableResource GetCarrierImportAllStarted(string countryCode) => new("CarrierImportAllStarted", new Dictionary<string, string>()
    {
        { "countryCode", countryCode },
    });

    public static FormattableResource GetCarrierImportAllFinished() => new("CarrierImportAllFinished", null);

    public static FormattableResource GetCarrierImportAllError(string error) => new("CarrierImportAllError", new Dictionary<string, string>()
    {
        { "error", error },
    });

    /// <summary>
    /// For example, GetCarrierImportAllDetails("12", "PL") maps count to "12" and countryCode to
    /// "PL". Both are strings, so swapped arguments would still compile.
    /// </summary>
    public static FormattableResource GetCarrierImportAllDetails(string count, string countryCode) => new("CarrierImportAllDetails", new Dictionary<string, string>()
    {
        { "count", count },
        { "countryCode", countryCode },
    });

    /// <summary>
    /// The parcel entries take their identifier as text under different keys: reference here,
    /// number for the Started and waybill entries, saleId for the cleanup entries and trackingNo
    /// for a single removed parcel.
    /// </summary>
    public static FormattableResource GetParcelImportAllForSale(string reference) => new("ParcelImportAllForSale", new Dictionary<string, string>()
    {
        { "reference", reference },
    });

    public static FormattableResource GetParcelImportStarted(string number) => new("ParcelImportStarted", new Dictionary<string, string>()
    {
        { "number", number },
    });

    public static FormattableResource GetParcelImportParcelWaybill(string number) => new("ParcelImportParcelWaybill", new Dictionary<string, string>()
    {
        { "number", number },
    });

    public static FormattableResource GetParcelImportParcelWaybillMissing(string number) => new("ParcelImportParcelWaybillMissing", new Dictionary<string, string>()
    {
        { "number", number },
    });

    /// <summary>
    /// The Finished entry for old-parcel removal is declared before Started. Declaration order has
    /// no effect, because each method only builds its own resource.
    /// </summary>
    public static FormattableResource GetParcelRemovingOldParcelsAfterImportFinished(string saleId) => new("ParcelRemovingOldParcelsAfterImportFinished", new Dictionary<string, string>()
    {
        { "saleId", saleId },
    });

    public static FormattableResource GetParcelRemovingOldParcelsAfterImportStarted(string saleId) => new("ParcelRemovingOldParcelsAfterImportStarted", new Dictionary<string, string>()
    {
        { "saleId", saleId },
    });

    /// <summary>
    /// One entry is built per removed parcel, each a separate object holding that parcel's
    /// trackingNo.
    /// </summary>
    public static FormattableResource GetParcelRemovingOldParcel(string trackingNo) => new("ParcelRemovingOldParcel", new Dictionary<string, string>()
    {
        { "trackingNo", trackingNo },
    });

    /// <summary>
    /// This parameterless key is distinct from ProductImportProductInsert. Callers choose it when
    /// an insert does not happen, and nothing here checks a setting.
    /// </summary>
    public static FormattableResource GetProductImportProductInsertDisabled() => new("ProductImportProductInsertDisabled", null);

    /// <summary>
    /// The created document is identified by type and documentNumber. The converted-product and
    /// movement Created entries use the same two key names.
    /// </summary>
    public static FormattableResource GetStocktakeDocumentCreated(string type, string documentNumber) => new("StocktakeDocumentCreated", new Dictionary<string, string>()
    {
        { "type", type },
        { "documentNumber", documentNumber },
    });

    public static FormattableResource GetConvertedProductDocumentCreate(string type) => new("ConvertedProductDocumentCreate", new Dictionary<string, string>()
    {
        { "type", type },
    });

    /// <summary>
    /// Three keys, fromProduct, toProduct and type, in that order. For example, ("A1", "B2", "X")
    /// maps fromProduct to "A1" and toProduct to "B2"; reversing the first two arguments would
    /// silently reverse the conversion shown.
    /// </summary>
    public static FormattableResource GetConvertedProductDocumentCreateProductInfo(string fromProduct, string toProduct, string type) => new("ConvertedProductDocumentCreateProductInfo", new Dictionary<string, string>()
    {
        { "fromProduct", fromProduct },
        { "toProduct", toProduct },
        { "type", type },
    });

    public static FormattableResource GetConvertedProductDocumentCreated(string type, string documentNumber) => new("ConvertedProductDocumentCreated", new Dictionary<string, string>()
    {
        { "type", type },
        { "documentNumber", documentNumber },
    });

    public static FormattableResource GetConvertedProductDocumentCreateError(string type, string error) => new("ConvertedProductDocumentCreateError", new Dictionary<string, string>()
    {
        { "type", type },
        { "error", error },
    });

    public static FormattableResource GetMovementBetweenWarehousesDocumentCreate(string type) => new("MovementBetweenWarehousesDocumentCreate", new Dictionary<string, string>()
    {
        { "type", type },
    });

    public static FormattableResource GetMovementBetweenWarehousesDocumentCreated(string type, string documentNumber) => new("MovementBetweenWarehousesDocumentCreated", new Dictionary<string, string>()
    {
        { "type", type },
        { "documentNumber", documentNumber },
    });

    public static FormattableResource GetMovementBetweenWarehousesDocumentCreateError(string type, string error) => new("MovementBetweenWarehousesDocumentCreateError", new Dictionary<string, string>()
    {
        { "type", type },
        { "error", error },
    });

    /// <summary>
    /// The delivery status family uses state for progress, error for failure and no arguments for
    /// completion. The purchase status family further down has the same shape.
    /// </summary>
    public static FormattableResource GetDeliveryStatusChange(string state) => new("DeliveryStatusChange", new Dictionary<string, string>()
    {
        { "state", state },
    });

    public static FormattableResource GetDeliveryStatusChangeError(string error) => new("DeliveryStatusChangeError", new Dictionary<string, string>()
    {
        { "error", error },
    });

    public static FormattableResource GetDeliveryStatusChangeFinished() => new("DeliveryStatusChangeFinished", null);

    /// <summary>
    /// Three keys identify the stock row that was found empty: type, stockId and productId. All
    /// arrive as text, so ids of any numeric or Guid form must be converted first.
    /// </summary>
    public static FormattableResource GetStocktakeDocumentCreatingEmptyStock(string type, string stockId, string productId) => new("StocktakeDocumentCreatingEmptyStock", new Dictionary<string, string>()
    {
        { "type", type },
        { "stockId", stockId },
        { "productId", productId },
    });

    /// <summary>
    /// This adds stockQuantity to the empty-stock keys. For example, a stock holding 3 units would
    /// be passed as "3", and nothing here compares it with any needed amount.
    /// </summary>
    public static FormattableResource GetStocktakeDocumentCreatingNotEnoughStockInStock(string type, string stockId, string productId, string stockQuantity) => new("StocktakeDocumentCreatingNotEnoughStockInStock", new Dictionary<string, string>()
    {
        { "type", type },
        { "stockId", stockId },
        { "productId", productId },
        { "stockQuantity", stockQuantity },
    });

    /// <summary>
    /// This entry has no stockId; it carries type, productId and notStocktakenQuantity. A quantity
    /// of 5 is passed as "5", already formatted by the caller.
    /// </summary>
    public static FormattableResource GetStocktakeDocumentCreatingNotEnoughStockInErp(string type, string productId, string notStocktakenQuantity) => new("StocktakeDocumentCreatingNotEnoughStockInErp", new Dictionary<string, string>()
    {
        { "type", type },
        { "productId", productId },
        { "notStocktakenQuantity", notStocktakenQuantity },
    });

    public static FormattableResource GetStocktakeDocumentCreate(string type) => new("StocktakeDocumentCreate", new Dictionary<string, string>()
    {
        { "type", type },
    });

    /// <summary>
    /// Stores product, quantity and stockId in that order. The converted-product and movement
    /// CreatePosition entries use the same three keys, so one call pattern serves all three with a
    /// different method.
    /// </summary>
    public static FormattableResource GetStocktakeDocumentCreatePosition(string product, string quantity, string stockId) => new("StocktakeDocumentCreatePosition", new Dictionary<string, string>()
    {
        { "product", product },
        { "quantity", quantity },
        { "stockId", stockId },
    });

    /// <summary>
    /// These two parameterless keys cover the case where no converted-product or stocktake document
    /// was produced, so no type or count is recorded.
    /// </summary>
    public static FormattableResource GetConvertedProductDocumentCreateNoDocumentsCreated() => new("ConvertedProductDocumentCreateNoDocumentsCreated", null);

    public static FormattableResource GetStocktakeDocumentCreateErrorNoDocumentsCreated() => new("StocktakeDocumentCreateErrorNoDocumentsCreated", null);

    public static FormattableResource GetConvertedProductDocumentCreatePosition(string product, string quantity, string stockId) => new("ConvertedProductDocumentCreatePosition", new Dictionary<string, string>()
    {
        { "product", product },
        { "quantity", quantity },
        { "stockId", stockId },
    });

    public static FormattableResource GetStockItemsImportStoppedByUser() => new("StockItemsImportStoppedByUser", null);

    public static FormattableResource GetProductImportMissingProductCode() => new("ProductImportMissingProductCode", null);

    /// <summary>
    /// This mirrors the stocktake empty-stock entry key for key. Only the resource key records that
    /// the operation was a movement between warehouses.
    /// </summary>
    public static FormattableResource GetMovementBetweenWarehousesDocumentCreatingEmptyStock(string type, string stockId, string productId) => new("MovementBetweenWarehousesDocumentCreatingEmptyStock", new Dictionary<string, string>()
    {
        { "type", type },
        { "stockId", stockId },
        { "productId", productId },
    });

    public static FormattableResource GetMovementBetweenWarehousesDocumentCreatingNotEnoughStockInStock(string type, string stockId, string productId, string stockQuantity) => new("MovementBetweenWarehousesDocumentCreatingNotEnoughStockInStock", new Dictionary<string, string>()
    {
        { "type", type },
        { "stockId", stockId },
        { "productId", productId },
        { "stockQuantity", stockQuantity },
    });

    /// <summary>
    /// The quantity key here is notMovedQuantity, not notStocktakenQuantity as in the stocktake
    /// entry. Callers copying a stocktake call must rename the quantity when switching methods.
    /// </summary>
    public static FormattableResource GetMovementBetweenWarehousesDocumentNotCreatedEmptyStockInErp(string type, string productId, string notMovedQuantity) => new("MovementBetweenWarehousesDocumentNotCreatedEmptyStockInErp", new Dictionary<string, string>()
    {
        { "type", type },
        { "productId", productId },
        { "notMovedQuantity", notMovedQuantity },
    });

    /// <summary>
    /// The product is identified only by productId. ProductSetDoesNotHaveRequiredDataToImport
    /// further down uses productSetId for the set case.
    /// </summary>
    public static FormattableResource GetProductDoesNotHaveRequiredDataToImport(string productId) => new("ProductDoesNotHaveRequiredDataToImport", new Dictionary<string, string>()
    {
        { "productId", productId },
    });

    public static FormattableResource GetDestinationWarehouseDoesNotHaveReferenceToErpWareouse() => new("DestinationWarehouseDoesNotHaveReferenceToErpWareouse", null);

    public static FormattableResource GetSourceWarehouseDoesNotHaveReferenceToErpWareouse() => new("SourceWarehouseDoesNotHaveReferenceToErpWareouse", null);

    public static FormattableResource GetSaleStateUpdateSuccess() => new("SaleStateUpdateSuccess", null);

    public static FormattableResource GetPurchaseImportError(string error) => new("PurchaseImportError", new Dictionary<string, string>()
    {
        { "error", error },
    });

    /// <summary>
    /// The external-integration field checks from here take no arguments, so the resource key alone
    /// identifies the field or value.
    /// </summary>
    public static FormattableResource GetExternalIntegrationWarehouseNotFound() => new("ExternalIntegrationWarehouseNotFound", null);

    public static FormattableResource GetExternalIntegrationWmsActionFieldDoesNotExist() => new("ExternalIntegrationWmsActionFieldDoesNotExist", null);

    public static FormattableResource GetExternalIntegrationWmsActionFieldSendtoWmsValueDoesNotExist() => new("ExternalIntegrationWmsActionFieldSendtoWmsValueDoesNotExist", null);

    public static FormattableResource GetExternalIntegrationWmsNumberFieldDoesNotExist() => new("ExternalIntegrationWmsNumberFieldDoesNotExist", null);

    public static FormattableResource GetExternalIntegrationWmsStateFieldDoesNotExist() => new("ExternalIntegrationWmsStateFieldDoesNotExist", null);

    public static FormattableResource GetExternalIntegrationWmsActionFieldInWmsValueDoesNotExist() => new("ExternalIntegrationWmsActionFieldInWmsValueDoesNotExist", null);

    /// <summary>
    /// The argument keys here are the digit strings "0" to "8" rather than names, so meaning comes
    /// only from argument order. arg0 is stored under "0" and arg8 under "8"; swapping two
    /// arguments at a call site changes which positional slot each value fills.
    /// </summary>
    public static FormattableResource GetExternalIntegrationProductConvertedErpComment(string arg0, string arg1, string arg2, string arg3, string arg4, string arg5, string arg6, string arg7, string arg8) => new("ExternalIntegrationProductConvertedErpComment", new Dictionary<string, string>()
    {
        { "0", arg0 },
        { "1", arg1 },
        { "2", arg2 },
        { "3", arg3 },
        { "4", arg4 },
        { "5", arg5 },
        { "6", arg6 },
        { "7", arg7 },
        { "8", arg8 },
    });

    /// <summary>
    /// Two positional keys, "0" and "1", filled from arg0 and arg1 in that order. No named keys are
    /// added alongside them.
    /// </summary>
    public static FormattableResource GetExternalIntegrationMMDocumentErpComment(string arg0, string arg1) => new("ExternalIntegrationMMDocumentErpComment", new Dictionary<string, string>()
    {
        { "0", arg0 },
        { "1", arg1 },
    });

    /// <summary>
    /// Five positional keys, "0" to "4", follow the same rule as the converted-product comment: the
    /// argument index is the key.
    /// </summary>
    public static FormattableResource GetExternalIntegrationStocktakeProductErpComment(string arg0, string arg1, string arg2, string arg3, string arg4) => new("ExternalIntegrationStocktakeProductErpComment", new Dictionary<string, string>()
    {
        { "0", arg0 },
        { "1", arg1 },
        { "2", arg2 },
        { "3", arg3 },
        { "4", arg4 },
    });

    public static FormattableResource GetMovementBetweenWarehousesDocumentCreatePosition(string product, string quantity, string stockId) => new("MovementBetweenWarehousesDocumentCreatePosition", new Dictionary<string, string>()
    {
        { "product", product },
        { "quantity", quantity },
        { "stockId", stockId },
    });

    public static FormattableResource GetPurchaseStatusChange(string state) => new("PurchaseStatusChange", new Dictionary<string, string>()
    {
        { "state", state },
    });

    public static FormattableResource GetPurchaseStatusChangeError(string error) => new("PurchaseStatusChangeError", new Dictionary<string, string>()
    {
        { "error", error },
    });

    public static FormattableResource GetPurchaseStatusChangeFinished() => new("PurchaseStatusChangeFinished", null);

    public static FormattableResource GetConvertedProductDocumentsType() => new("ConvertedProductDocumentsType", null);

    /// <summary>
    /// A single positional key "0". The stocktake entry below has the same shape, so both expect
    /// one value in slot zero.
    /// </summary>
    public static FormattableResource GetConvertedProductMissingWarehousesConfiguration(string arg0) => new("ConvertedProductMissingWarehousesConfiguration", new Dictionary<string, string>()
    {
        { "0", arg0 },
    });

    public static FormattableResource GetStocktakeMissingWarehousesConfiguration(string arg0) => new("StocktakeMissingWarehousesConfiguration", new Dictionary<string, string>()
    {
        { "0", arg0 },
    });

    public static FormattableResource GetParcelImportAddInternalWaybill() => new("ParcelImportAddInternalWaybill", null);

    public static FormattableResource GetSourceAndDestinationWarehousesCannotBeTheSame() => new("SourceAndDestinationWarehousesCannotBeTheSame", null);

    /// <summary>
    /// The key ends in Exception and takes error text.
    /// GetProductMoveBetweenWarehousesDocumentPartiallyCreated further down builds a different,
    /// parameterless key.
    /// </summary>
    public static FormattableResource GetProductMoveBetweenWarehousesDocumentPartiallyCreatedException(string error) => new("ProductMoveBetweenWarehousesDocumentPartiallyCreatedException", new Dictionary<string, string>()
    {
        { "error", error },
    });

    public static FormattableResource GetSaleImportMissingSaleSourceType(string reference) => new("SaleImportMissingSaleSourceType", new Dictionary<string, string>()
    {
        { "reference", reference },
    });

    public static FormattableResource GetExternalIntegrationNoDocumentDataForFirstImport() => new("ExternalIntegrationNoDocumentDataForFirstImport", null);

    public static FormattableResource GetStocktakeDocumentTypeExpense() => new("StocktakeDocumentTypeExpense", null);

    public static FormattableResource GetStocktakeDocumentTypeIncome() => new("StocktakeDocumentTypeIncome", null);

    /// <summary>
    /// The code, barcode and quantityOrdered values are all text. An ordered quantity of 2.5 must
    /// already be formatted, for example as "2.5" or "2,5", depending on the culture the caller
    /// uses.
    /// </summary>
    public static FormattableResource GetSaleImportSaleProductImport(string code, string barcode, string quantityOrdered) => new("SaleImportSaleProductImport", new Dictionary<string, string>()
    {
        { "code", code },
        { "barcode", barcode },
        { "quantityOrdered", quantityOrdered },
    });

    public static FormattableResource GetSaleImportExistingSaleUpdated() => new("SaleImportExistingSaleUpdated", null);

    public static FormattableResource GetExternalIntegrationDocumentCategoryNameFieldForDocumentCreatedByWmsDoesNotExist() => new("ExternalIntegrationDocumentCategoryNameFieldForDocumentCreatedByWmsDoesNotExist", null);

    public static FormattableResource GetMovementBetweenWarehousesDocumentNotCreated(string type) => new("MovementBetweenWarehousesDocumentNotCreated", new Dictionary<string, string>()
    {
        { "type", type },
    });

    public static FormattableResource GetIaIOperationQueued() => new("IaIOperationQueued", null);

    /// <summary>
    /// The document is identified by documentId. ExternalIntegrationDocumentNotConfirmedYet and
    /// ExternalIntegrationDocumentAlreadyConfirmed further down take no arguments, so they carry no
    /// identifier.
    /// </summary>
    public static FormattableResource GetExternalIntegrationDocumentNotFound(string documentId) => new("ExternalIntegrationDocumentNotFound", new Dictionary<string, string>()
    {
        { "documentId", documentId },
    });

    public static FormattableResource GetProductImportProductSetInsert() => new("ProductImportProductSetInsert", null);

    public static FormattableResource GetProductImportProductSetUpdate() => new("ProductImportProductSetUpdate", null);

    /// <summary>
    /// The product-set import uses the same reference, code and barcode keys as the product import.
    /// The two differ only in the resource key.
    /// </summary>
    public static FormattableResource GetProductSetImport(string reference, string code, string barcode) => new("ProductSetImport", new Dictionary<string, string>()
    {
        { "reference", reference },
        { "code", code },
        { "barcode", barcode },
    });

    public static FormattableResource GetProductSetImportError(string error) => new("ProductSetImportError", new Dictionary<string, string>()
    {
        { "error", error },
    });

    public static FormattableResource GetProductSetImportProductSetExists() => new("ProductSetImportProductSetExists", null);

    public static FormattableResource GetProductSetImportProductSetInsertDisabled() => new("ProductSetImportProductSetInsertDisabled", null);

    /// <summary>
    /// Two keys describe missing sets: one for the set itself and one for its component products.
    /// Both record the set's reference, code and barcode, not the component ids.
    /// </summary>
    public static FormattableResource GetDocumentImportProductSetNotFound(string reference, string code, string barcode) => new("DocumentImportProductSetNotFound", new Dictionary<string, string>()
    {
        { "reference", reference },
        { "code", code },
        { "barcode", barcode },
    });

    public static FormattableResource GetDocumentImportProductSetProductsNotFound(string reference, string code, string barcode) => new("DocumentImportProductSetProductsNotFound", new Dictionary<string, string>()
    {
        { "reference", reference },
        { "code", code },
        { "barcode", barcode },
    });

    public static FormattableResource GetProductSetDoesNotHaveRequiredDataToImport(string productSetId) => new("ProductSetDoesNotHaveRequiredDataToImport", new Dictionary<string, string>()
    {
        { "productSetId", productSetId },
    });

    /// <summary>
    /// The product-set checks from here key their single argument as productSetId. The same id can
    /// be passed to each, and the resource key says which check failed.
    /// </summary>
    public static FormattableResource GetExternalIntegrationProductSetHasComponenetsWithNotSupportedQuantity(string productSetId) => new("ExternalIntegrationProductSetHasComponenetsWithNotSupportedQuantity", new Dictionary<string, string>()
    {
        { "productSetId", productSetId },
    });

    public static FormattableResource GetExternalIntegrationProductSetHasMoreComponentsInRecipeThanPossibleToFetchFromDb(string productSetId) => new("ExternalIntegrationProductSetHasMoreComponentsInRecipeThanPossibleToFetchFromDb", new Dictionary<string, string>()
    {
        { "productSetId", productSetId },
    });

    /// <summary>
    /// Records only the stockId, so the product or document involved is not part of this resource.
    /// </summary>
    public static FormattableResource GetDocumentImportStockNotFound(string stockId) => new("DocumentImportStockNotFound", new Dictionary<string, string>()
    {
        { "stockId", stockId },
    });

    public static FormattableResource GetExternalIntegrationDefaultTargetDocumentTypeNotFound() => new("ExternalIntegrationDefaultTargetDocumentTypeNotFound", null);

    public static FormattableResource GetExternalIntegrationDocumentNotConfirmedYet() => new("ExternalIntegrationDocumentNotConfirmedYet", null);

    /// <summary>
    /// The verified-sale processing family has Processing, Completed and Failed without arguments,
    /// plus an Error variant that carries text.
    /// </summary>
    public static FormattableResource GetSaleVerifiedSaleProcessing() => new("SaleVerifiedSaleProcessing", null);

    public static FormattableResource GetSaleVerifiedSaleProcessingCompleted() => new("SaleVerifiedSaleProcessingCompleted", null);

    public static FormattableResource GetSaleVerifiedSaleProcessingFailed() => new("SaleVerifiedSaleProcessingFailed", null);

    public static FormattableResource GetSaleVerifiedSaleProcessingError(string error) => new("SaleVerifiedSaleProcessingError", new Dictionary<string, string>()
    {
        { "error", error },
    });

    /// <summary>
    /// DocumentConfirmedSuccessfully and DocumentCreatedSuccessfully share the docNo key. This is a
    /// different name from documentNumber in the stocktake and movement Created entries.
    /// </summary>
    public static FormattableResource GetDocumentConfirmedSuccessfully(string docNo) => new("DocumentConfirmedSuccessfully", new Dictionary<string, string>()
    {
        { "docNo", docNo },
    });

    public static FormattableResource GetDocumentCreatedSuccessfully(string docNo) => new("DocumentCreatedSuccessfully", new Dictionary<string, string>()
    {
        { "docNo", docNo },
    });

    public static FormattableResource GetExternalIntegrationProductSetIsComponentOfItself(string productSetId) => new("ExternalIntegrationProductSetIsComponentOfItself", new Dictionary<string, string>()
    {
        { "productSetId", productSetId },
    });

    /// <summary>
    /// The sale being processed is identified by saleReferenceNumber, not by the shorter reference
    /// key used by the sale import entries.
    /// </summary>
    public static FormattableResource GetSaleVerifiedReferenceNumberOfSaleBeingProcessed(string saleReferenceNumber) => new("SaleVerifiedReferenceNumberOfSaleBeingProcessed", new Dictionary<string, string>()
    {
        { "saleReferenceNumber", saleReferenceNumber },
    });

    public static FormattableResource GetUpdateSaleProcessing() => new("UpdateSaleProcessing", null);

    public static FormattableResource GetUpdateSaleProcessingError(string error) => new("UpdateSaleProcessingError", new Dictionary<string, string>()
    {
        { "error", error },
    });

    public static FormattableResource GetExternalIntegrationDocumentSerieDoesNotExist() => new("ExternalIntegrationDocumentSerieDoesNotExist", null);

    /// <summary>
    /// The key here is referenceNumber, a third spelling alongside reference and
    /// saleReferenceNumber. A caller moving a value between sale entries must match each method's
    /// own key.
    /// </summary>
    public static FormattableResource GetSaleImportNoProductsOnSale(string referenceNumber) => new("SaleImportNoProductsOnSale", new Dictionary<string, string>()
    {
        { "referenceNumber", referenceNumber },
    });

    public static FormattableResource GetExternalIntegrationOrderAlreadyRealized() => new("ExternalIntegrationOrderAlreadyRealized", null);

    /// <summary>
    /// The matchFields value is text, so a caller with several matched fields joins them itself,
    /// for example as "code, barcode", before the call.
    /// </summary>
    public static FormattableResource GetProductImportMoreThanOneProductMatched(string matchFields, string code, string barcode) => new("ProductImportMoreThanOneProductMatched", new Dictionary<string, string>()
    {
        { "matchFields", matchFields },
        { "code", code },
        { "barcode", barcode },
    });

    public static FormattableResource GetPurchasePZDocumentClosing(string reference, string purchaseNumber) => new("PurchasePZDocumentClosing", new Dictionary<string, string>()
    {
        { "reference", reference },
        { "purchaseNumber", purchaseNumber },
    });

    /// <summary>
    /// The four keys add errorCode and errorDescription to the reference and purchaseNumber used by
    /// the closing entry above. A code such as 404 is passed as "404".
    /// </summary>
    public static FormattableResource GetPurchasePZDocumentClosingError(string reference, string purchaseNumber, string errorCode, string errorDescription) => new("PurchasePZDocumentClosingError", new Dictionary<string, string>()
    {
        { "reference", reference },
        { "purchaseNumber", purchaseNumber },
        { "errorCode", errorCode },
        { "errorDescription", errorDescription },
    });

    public static FormattableResource GetDocumentDoesntExist() => new("DocumentDoesntExist", null);

    /// <summary>
    /// The error text here goes under "errorMessage", unlike the "error" key used by most other
    /// entries.
    /// </summary>
    public static FormattableResource GetParcelImportParcelError(string errorMessage) => new("ParcelImportParcelError", new Dictionary<string, string>()
    {
        { "errorMessage", errorMessage },
    });

    public static FormattableResource GetExternalIntegrationDocumentAlreadyConfirmed() => new("ExternalIntegrationDocumentAlreadyConfirmed", null);

    public static FormattableResource GetExternalIntegrationError(string error) => new("ExternalIntegrationError", new Dictionary<string, string>()
    {
        { "error", error },
    });

    public static FormattableResource GetSaleProcessImportedParcels() => new("SaleProcessImportedParcels", null);

    public static FormattableResource GetSaleProcessImportedParcelsError() => new("SaleProcessImportedParcelsError", null);

    public static FormattableResource GetSaleImportInvalidCurrency(string currency) => new("SaleImportInvalidCurrency", new Dictionary<string, string>()
    {
        { "currency", currency },
    });

    public static FormattableResource GetMovementBetweenWarehousesDocumentCreatingProductNotFoundInExternalSystem(string type, string productId) => new("MovementBetweenWarehousesDocumentCreatingProductNotFoundInExternalSystem", new Dictionary<string, string>()
    {
        { "type", type },
        { "productId", productId },
    });

    public static FormattableResource GetStocktakeDocumentCreatingProductNotFoundInExternalSystem(string type, string productId) => new("StocktakeDocumentCreatingProductNotFoundInExternalSystem", new Dictionary<string, string>()
    {
        { "type", type },
        { "productId", productId },
    });

    /// <summary>
    /// Counts are text. For example, received "3" with expected "3" fits this Complete entry, but
    /// no comparison happens here; the caller picks the method.
    /// </summary>
    public static FormattableResource GetParcelWaybillsProvidedByApiComplete(string received, string expected) => new("ParcelWaybillsProvidedByApiComplete", new Dictionary<string, string>()
    {
        { "received", received },
        { "expected", expected },
    });

    /// <summary>
    /// Four keys, including maxWaitSeconds, for example "30". All of them must be formatted by the
    /// caller, and internalWaybillsCount is stored independently of received and expected.
    /// </summary>
    public static FormattableResource GetParcelWaybillsProvidedByApiIncomplete(string maxWaitSeconds, string received, string expected, string internalWaybillsCount) => new("ParcelWaybillsProvidedByApiIncomplete", new Dictionary<string, string>()
    {
        { "maxWaitSeconds", maxWaitSeconds },
        { "received", received },
        { "expected", expected },
        { "internalWaybillsCount", internalWaybillsCount },
    });

    public static FormattableResource GetParcelWaybillsProvidedByApiPreparationError(string error) => new("ParcelWaybillsProvidedByApiPreparationError", new Dictionary<string, string>()
    {
        { "error", error },
    });

    public static FormattableResource GetParcelWaybillsProvidedByApiPrintError(string error) => new("ParcelWaybillsProvidedByApiPrintError", new Dictionary<string, string>()
    {
        { "error", error },
    });

    public static FormattableResource GetParcelWaybillsProvidedByApiPrintForSale(string saleNumber) => new("ParcelWaybillsProvidedByApiPrintForSale", new Dictionary<string, string>()
    {
        { "saleNumber", saleNumber },
    });

    /// <summary>
    /// For example, received "4" with expected "3" suits this entry, but nothing here checks that
    /// received is larger.
    /// </summary>
    public static FormattableResource GetParcelWaybillsProvidedByApiMoreThanExpected(string received, string expected) => new("ParcelWaybillsProvidedByApiMoreThanExpected", new Dictionary<string, string>()
    {
        { "received", received },
        { "expected", expected },
    });

    public static FormattableResource GetUnknownBusinessError() => new("UnknownBusinessError", null);

    /// <summary>
    /// From here on, the argument keys are PascalCase. A Dictionary&lt;string, string&gt; created
    /// without a comparer matches keys case-sensitively, so "TargetCurrency" and "targetCurrency"
    /// are different keys.
    /// </summary>
    public static FormattableResource GetExchangeRateNotFound(string SourceCurrency, string TargetCurrency) => new("ExchangeRateNotFound", new Dictionary<string, string>()
    {
        { "SourceCurrency", SourceCurrency },
        { "TargetCurrency", TargetCurrency },
    });

    public static FormattableResource GetNoExchangeRateProviderConfiguredForTargetCurrency(string TargetCurrency) => new("NoExchangeRateProviderConfiguredForTargetCurrency", new Dictionary<string, string>()
    {
        { "TargetCurrency", TargetCurrency },
    });

    /// <summary>
    /// A single "Errors" entry holds all problems, so a caller with several messages has to join
    /// them into one string first.
    /// </summary>
    public static FormattableResource GetCannotCreatePackages(string Errors) => new("CannotCreatePackages", new Dictionary<string, string>()
    {
        { "Errors", Errors },
    });

    public static FormattableResource GetCannotCreatePutawayTaskNoFreeLocation() => new("CannotCreatePutawayTaskNoFreeLocation", null);

    public static FormattableResource GetCannotFinishEmptyContainerDuringPicking() => new("CannotFinishEmptyContainerDuringPicking", null);

    public static FormattableResource GetCannotReceiveProductsInAlreadyReceivedDelivery() => new("CannotReceiveProductsInAlreadyReceivedDelivery", null);

    /// <summary>
    /// The eight dates and numbers are strings under New* and Existing* keys. The New group lists
    /// expiration before manufacturing, while the Existing group lists manufacturing before
    /// expiration, so positional call sites must follow this exact signature order.
    /// </summary>
    public static FormattableResource GetCannotStoreSameProductWithDifferentAttributesOnSameLocation(string NewExpirationDate, string NewManufacturingDate, string NewBatchNumber, string NewDeliveryNumber, string ExistingManufacturingDate, string ExistingExpirationDate, string ExistingBatchNumber, string ExistingDeliveryNumber) => new("CannotStoreSameProductWithDifferentAttributesOnSameLocation", new Dictionary<string, string>()
    {
        { "NewExpirationDate", NewExpirationDate },
        { "NewManufacturingDate", NewManufacturingDate },
        { "NewBatchNumber", NewBatchNumber },
        { "NewDeliveryNumber", NewDeliveryNumber },
        { "ExistingManufacturingDate", ExistingManufacturingDate },
        { "ExistingExpirationDate", ExistingExpirationDate },
        { "ExistingBatchNumber", ExistingBatchNumber },
        { "ExistingDeliveryNumber", ExistingDeliveryNumber },
    });

    public static FormattableResource GetChangeProductInventoryRequestNotEnoughProductOnLocation() => new("ChangeProductInventoryRequestNotEnoughProductOnLocation", null);

    /// <summary>
    /// The parameterless storage, container and task keys from here take no context values.
    /// Whatever object caused the condition is not recorded in the resource.
    /// </summary>
    public static FormattableResource GetConcurrencyError() => new("ConcurrencyError", null);

    public static FormattableResource GetContainerDoesNotHoldProductFromTask() => new("ContainerDoesNotHoldProductFromTask", null);

    public static FormattableResource GetContainerHoldsProductsNotIncludedInTask() => new("ContainerHoldsProductsNotIncludedInTask", null);

    public static FormattableResource GetContainerIsLocked() => new("ContainerIsLocked", null);

    public static FormattableResource GetContainerIsNotEmpty() => new("ContainerIsNotEmpty", null);

    public static FormattableResource GetControlCannotConfirmMoreThanPicked() => new("ControlCannotConfirmMoreThanPicked", null);

    public static FormattableResource GetConvertProductNoChanges() => new("ConvertProductNoChanges", null);

    public static FormattableResource GetConvertProductWholeInventoryRequired() => new("ConvertProductWholeInventoryRequired", null);

    public static FormattableResource GetCreateExpenseIncomeDocumentPartiallyCreated() => new("CreateExpenseIncomeDocumentPartiallyCreated", null);

    public static FormattableResource GetCreateMultiPickAtLeastOneSaleIsAlreadyInMultiGroup() => new("CreateMultiPickAtLeastOneSaleIsAlreadyInMultiGroup", null);

    public static FormattableResource GetCreateMultiPickAtLeastOneSaleIsInNotAllocatedState() => new("CreateMultiPickAtLeastOneSaleIsInNotAllocatedState", null);

    public static FormattableResource GetDeliveryDestinationZoneIsNotSelected() => new("DeliveryDestinationZoneIsNotSelected", null);

    public static FormattableResource GetDeliveryDoesntExist() => new("DeliveryDoesntExist", null);

    public static FormattableResource GetDhlCodIsNotAvailableWithConnectPlusProduct() => new("DhlCodIsNotAvailableWithConnectPlusProduct", null);

    public static FormattableResource GetDhlDomesticCodRequiresInsurance() => new("DhlDomesticCodRequiresInsurance", null);

    public static FormattableResource GetDhlInternationalInsuranceExchangeRateNotAvailableForCountry() => new("DhlInternationalInsuranceExchangeRateNotAvailableForCountry", null);

    public static FormattableResource GetDhlInternationalProductNotConfigured() => new("DhlInternationalProductNotConfigured", null);

    /// <summary>
    /// The shipment and label failure entries store their text under "Error" with a capital letter.
    /// This is a different key from the lower-case "error" used earlier.
    /// </summary>
    public static FormattableResource GetDhlLabelGenerationFailed(string Error) => new("DhlLabelGenerationFailed", new Dictionary<string, string>()
    {
        { "Error", Error },
    });

    public static FormattableResource GetDhlShipmentCreationFailed(string Error) => new("DhlShipmentCreationFailed", new Dictionary<string, string>()
    {
        { "Error", Error },
    });

    public static FormattableResource GetEasyStorageFetchStockItemsFromExternalIntegration() => new("EasyStorageFetchStockItemsFromExternalIntegration", null);

    /// <summary>
    /// The shipment is identified by ShipmentId, the only argument stored.
    /// </summary>
    public static FormattableResource GetExternalIntegrationShipmentNotConfirmed(string ShipmentId) => new("ExternalIntegrationShipmentNotConfirmed", new Dictionary<string, string>()
    {
        { "ShipmentId", ShipmentId },
    });

    public static FormattableResource GetExternalIntegrationWmsParcelTrackingNumbersFieldDoesNotExist() => new("ExternalIntegrationWmsParcelTrackingNumbersFieldDoesNotExist", null);

    public static FormattableResource GetInSelectedDispatchPackageThereIsNotEnoughAmountOfProductToBeDecreased() => new("InSelectedDispatchPackageThereIsNotEnoughAmountOfProductToBeDecreased", null);

    /// <summary>
    /// Like CannotCreatePackages, this keeps all messages in one "Errors" string that the caller
    /// builds.
    /// </summary>
    public static FormattableResource GetInvalidRequestParameter(string Errors) => new("InvalidRequestParameter", new Dictionary<string, string>()
    {
        { "Errors", Errors },
    });

    public static FormattableResource GetInvalidSaleValue() => new("InvalidSaleValue", null);

    public static FormattableResource GetMoveAllProductsFromBulkLocationIsNotAllowed() => new("MoveAllProductsFromBulkLocationIsNotAllowed", null);

    public static FormattableResource GetMoveContainerMoveManySkuFromContainerToShelfLocationIsNotAllowed() => new("MoveContainerMoveManySkuFromContainerToShelfLocationIsNotAllowed", null);

    /// <summary>
    /// Only the barcode of the occupied storage is recorded, under StorageBarcode.
    /// </summary>
    public static FormattableResource GetMoveContainerOnLocationIsAlreadyOtherContainer(string StorageBarcode) => new("MoveContainerOnLocationIsAlreadyOtherContainer", new Dictionary<string, string>()
    {
        { "StorageBarcode", StorageBarcode },
    });

    public static FormattableResource GetMoveDestinationStorageIsNotShelfOrContainer() => new("MoveDestinationStorageIsNotShelfOrContainer", null);

    public static FormattableResource GetMoveDestinationStorageMustBeLocation() => new("MoveDestinationStorageMustBeLocation", null);

    public static FormattableResource GetMoveInventoryInventoryDoestExist() => new("MoveInventoryInventoryDoestExist", null);

    public static FormattableResource GetMoveManySkuFromLocationToShelfLocationIsNotAllowed() => new("MoveManySkuFromLocationToShelfLocationIsNotAllowed", null);

    public static FormattableResource GetMovementBetweenEmptyOwnerAndOtherOwnerWithoutProductIdInOwnerWarehouse() => new("MovementBetweenEmptyOwnerAndOtherOwnerWithoutProductIdInOwnerWarehouse", null);

    public static FormattableResource GetMoveOnShelfLocationThereIsDifferentSkusThanOnContainer() => new("MoveOnShelfLocationThereIsDifferentSkusThanOnContainer", null);

    public static FormattableResource GetMoveOnShelfLocationThereIsDifferentSkusThanOnLocation() => new("MoveOnShelfLocationThereIsDifferentSkusThanOnLocation", null);

    public static FormattableResource GetMoveOnShelfLocationThereIsDifferentSkusThanOnShelfLocation() => new("MoveOnShelfLocationThereIsDifferentSkusThanOnShelfLocation", null);

    public static FormattableResource GetMoveProductToDispatchZoneIsNotAllowed() => new("MoveProductToDispatchZoneIsNotAllowed", null);

    public static FormattableResource GetMoveSourceStorageAndDestinationStorageAreTheSame() => new("MoveSourceStorageAndDestinationStorageAreTheSame", null);

    public static FormattableResource GetMoveSourceStorageIsEmpty() => new("MoveSourceStorageIsEmpty", null);

    /// <summary>
    /// The StorageType and StorageId pair is shared with StorageIsLocked below. Both values are
    /// text, so a type enum and an id are converted by the caller.
    /// </summary>
    public static FormattableResource GetMoveStorageDoesntExist(string StorageType, string StorageId) => new("MoveStorageDoesntExist", new Dictionary<string, string>()
    {
        { "StorageType", StorageType },
        { "StorageId", StorageId },
    });

    public static FormattableResource GetNotEnoughStockAvailableInStorage() => new("NotEnoughStockAvailableInStorage", null);

    public static FormattableResource GetOperatorTaskAlreadyCompleted() => new("OperatorTaskAlreadyCompleted", null);

    public static FormattableResource GetOperatorTaskAssignedToDifferentUser() => new("OperatorTaskAssignedToDifferentUser", null);

    public static FormattableResource GetOperatorTaskCanceled() => new("OperatorTaskCanceled", null);

    public static FormattableResource GetOperatorTaskDoesntExist() => new("OperatorTaskDoesntExist", null);

    public static FormattableResource GetOperatorTaskIsPendingForSourceStorage() => new("OperatorTaskIsPendingForSourceStorage", null);

    public static FormattableResource GetProductMoveBetweenWarehousesDocumentPartiallyCreated() => new("ProductMoveBetweenWarehousesDocumentPartiallyCreated", null);

    /// <summary>
    /// The name of the ambiguous request parameter is stored under ParameterName, with no count of
    /// how many entities matched.
    /// </summary>
    public static FormattableResource GetRequestMatchesMoreThanOneEntityToUpdate(string ParameterName) => new("RequestMatchesMoreThanOneEntityToUpdate", new Dictionary<string, string>()
    {
        { "ParameterName", ParameterName },
    });

    public static FormattableResource GetScannedContainerIdDoesNotMatchWithContainerIdInTask() => new("ScannedContainerIdDoesNotMatchWithContainerIdInTask", null);

    public static FormattableResource GetScannedProductIdDoesNotMatchWithProductIdInTask() => new("ScannedProductIdDoesNotMatchWithProductIdInTask", null);

    public static FormattableResource GetStocktakeBetweenOwnersIsNotAllowed() => new("StocktakeBetweenOwnersIsNotAllowed", null);

    public static FormattableResource GetStocktakeIsNotAllowedInZone() => new("StocktakeIsNotAllowedInZone", null);

    /// <summary>
    /// Both ContainerBarcode and LocationBarcode keys are always added. A caller with only one of
    /// them passes null or an empty string for the other, and the dictionary accepts either.
    /// </summary>
    public static FormattableResource GetStorageHasActiveStocktake(string ContainerBarcode, string LocationBarcode) => new("StorageHasActiveStocktake", new Dictionary<string, string>()
    {
        { "ContainerBarcode", ContainerBarcode },
        { "LocationBarcode", LocationBarcode },
    });

    public static FormattableResource GetStorageIsLocked(string StorageType, string StorageId) => new("StorageIsLocked", new Dictionary<string, string>()
    {
        { "StorageType", StorageType },
        { "StorageId", StorageId },
    });

    public static FormattableResource GetThereIsNoFreeLocationInZoneForMultiPickSaleControl() => new("ThereIsNoFreeLocationInZoneForMultiPickSaleControl", null);

    public static FormattableResource GetUpdateError() => new("UpdateError", null);

    /// <summary>
    /// The Result and Error values are text, so a numeric result code such as -2 is passed as "-2".
    /// The logout entry below uses the same two keys.
    /// </summary>
    public static FormattableResource GetXlLoginFailed(string Result, string Error) => new("XlLoginFailed", new Dictionary<string, string>()
    {
        { "Result", Result },
        { "Error", Error },
    });

    public static FormattableResource GetXlLogoutFailed(string Result, string Error) => new("XlLogoutFailed", new Dictionary<string, string>()
    {
        { "Result", Result },
        { "Error", Error },
    });

    /// <summary>
    /// All missing ids go into one string under MissingProductIds. For example, ids 4, 7 and 9 are
    /// joined by the caller, for instance into "4, 7, 9".
    /// </summary>
    public static FormattableResource GetEasyStorageProductLinesMergeMissingProducts(string MissingProductIds) => new("EasyStorageProductLinesMergeMissingProducts", new Dictionary<string, string>()
    {
        { "MissingProductIds", MissingProductIds },
    });
}
#pragma warning restore SA1204
