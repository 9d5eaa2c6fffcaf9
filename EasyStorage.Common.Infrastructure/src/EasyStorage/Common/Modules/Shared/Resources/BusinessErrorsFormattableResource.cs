/*
 * Builds business error messages for the warehouse system in two parallel forms per error. One
 * form is a FormattableResource carrying a resource key, the set name "BusinessErrors" and a
 * dictionary of named values. The other is a FormattableString that
 * FormattableResourceStringFactory.Create builds from the BusinessErrors text plus parallel arrays
 * of names and values. Each error therefore gets a pair of static methods taking the same
 * parameters in the same order, and no state is shared between calls. Errors without placeholders
 * pass null as the dictionary and empty arrays to the factory, while errors with values key each
 * value by the exact parameter name.
 */
using EasyStorage.Common.Models;
using System;
using System.Collections.Generic;

namespace EasyStorage.Common.Modules.Shared.Resources
{
    /// <summary>
    /// Holds no fields and no state: every method builds a new object from its arguments alone, so
    /// calls can be made in any order and repeated freely. The pairs stay consistent only because
    /// three spellings agree: the method names, the key string given to FormattableResource, and
    /// the BusinessErrors member read for the FormattableString. Renaming an error means changing
    /// all three together, or the two forms stop naming the same message.
    /// </summary>
    public static class BusinessErrorsFormattableResource
    {
        /// <summary>
        /// The resource form of a parameterless error carries only two strings: the key, which
        /// matches the BusinessErrors member read by the sibling method, and "BusinessErrors", the
        /// same set name every method here passes. Null is passed for the value dictionary because
        /// this message has no named values; it is not replaced by an empty dictionary.
        /// </summary>
        public static FormattableResource GetChangeProductInventoryRequestNotEnoughProductOnLocation()
        {
            return new FormattableResource("ChangeProductInventoryRequestNotEnoughProductOnLocation", "BusinessErrors", null);
        }
        /// <summary>
        /// The string form of the same error reads its text from
        /// BusinessErrors.ChangeProductInventoryRequestNotEnoughProductOnLocation and passes two
        /// zero-length arrays. Array.Empty returns a shared empty array rather than allocating one
        /// per call. The names and values arrays still have equal length, zero, which every pair of
        /// arrays in this class keeps.
        /// </summary>
        public static FormattableString GetChangeProductInventoryRequestNotEnoughProductOnLocationFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ChangeProductInventoryRequestNotEnoughProductOnLocation, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// The carrier errors that start here split into two groups. The parameterless checks on
        /// configuration and options build a resource with identical contents on every call. The
        /// two failure methods further down pass the carrier's error text through a single "error"
        /// value.
        /// </summary>
        public static FormattableResource GetDhlCodIsNotAvailableWithConnectPlusProduct()
        {
            return new FormattableResource("DhlCodIsNotAvailableWithConnectPlusProduct", "BusinessErrors", null);
        }
        public static FormattableString GetDhlCodIsNotAvailableWithConnectPlusProductFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.DhlCodIsNotAvailableWithConnectPlusProduct, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// GetDhlDomesticCodRequiresInsurance and GetDhlCodIsNotAvailableWithConnectPlusProduct
        /// above take no amounts or product codes, so the resource holds only the key, the set name
        /// and null.
        /// </summary>
        public static FormattableResource GetDhlDomesticCodRequiresInsurance()
        {
            return new FormattableResource("DhlDomesticCodRequiresInsurance", "BusinessErrors", null);
        }
        public static FormattableString GetDhlDomesticCodRequiresInsuranceFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.DhlDomesticCodRequiresInsurance, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetDhlInternationalInsuranceExchangeRateNotAvailableForCountry()
        {
            return new FormattableResource("DhlInternationalInsuranceExchangeRateNotAvailableForCountry", "BusinessErrors", null);
        }
        public static FormattableString GetDhlInternationalInsuranceExchangeRateNotAvailableForCountryFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.DhlInternationalInsuranceExchangeRateNotAvailableForCountry, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// Configuration errors like this one carry nothing about which product or destination was
        /// checked; only the message key distinguishes it from the other carrier errors.
        /// </summary>
        public static FormattableResource GetDhlInternationalProductNotConfigured()
        {
            return new FormattableResource("DhlInternationalProductNotConfigured", "BusinessErrors", null);
        }
        public static FormattableString GetDhlInternationalProductNotConfiguredFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.DhlInternationalProductNotConfigured, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// With error = "timeout" the dictionary holds one entry, "error" mapped to "timeout". The
        /// key is the literal parameter name, so any placeholder in the message text has to use
        /// that same name. A null error is accepted without throwing, because
        /// Dictionary&lt;string,string&gt; permits null values and only a null key would throw.
        /// </summary>
        public static FormattableResource GetDhlLabelGenerationFailed(string error)
        {
            return new FormattableResource("DhlLabelGenerationFailed", "BusinessErrors", new Dictionary<string, string>{{ "error", error }});
        }
        /// <summary>
        /// Names and values travel as two positional arrays, so index 0 of one belongs with index 0
        /// of the other: with error = "timeout" the factory receives ["error"] and ["timeout"].
        /// Adding a second value to this error means appending to both arrays at the same index and
        /// adding the matching entry to the dictionary in the sibling method.
        /// </summary>
        public static FormattableString GetDhlLabelGenerationFailedFormattableString(string error)
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.DhlLabelGenerationFailed, new[] { "error" }, new object[] { error });
        }
        /// <summary>
        /// Same single "error" value as the label failure; only the message key differs. The same
        /// underlying error text therefore produces a different resource depending on which of the
        /// two methods is called.
        /// </summary>
        public static FormattableResource GetDhlShipmentCreationFailed(string error)
        {
            return new FormattableResource("DhlShipmentCreationFailed", "BusinessErrors", new Dictionary<string, string>{{ "error", error }});
        }
        public static FormattableString GetDhlShipmentCreationFailedFormattableString(string error)
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.DhlShipmentCreationFailed, new[] { "error" }, new object[] { error });
        }
        /// <summary>
        /// DocumentDoesntExist takes no identifier, so unlike ExternalIntegrationDocumentNotFound
        /// below, the error carries nothing about which document was missing.
        /// </summary>
        public static FormattableResource GetDocumentDoesntExist()
        {
            return new FormattableResource("DocumentDoesntExist", "BusinessErrors", null);
        }
        public static FormattableString GetDocumentDoesntExistFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.DocumentDoesntExist, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetEasyStorageFetchStockItemsFromExternalIntegration()
        {
            return new FormattableResource("EasyStorageFetchStockItemsFromExternalIntegration", "BusinessErrors", null);
        }
        /// <summary>
        /// As in every parameterless pair, the text read from BusinessErrors is passed together
        /// with empty name and value arrays, so no names or values are supplied alongside it.
        /// </summary>
        public static FormattableString GetEasyStorageFetchStockItemsFromExternalIntegrationFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.EasyStorageFetchStockItemsFromExternalIntegration, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// GetExchangeRateNotFound("EUR", "PLN") yields {"sourceCurrency": "EUR", "targetCurrency":
        /// "PLN"}. The dictionary is keyed by name, so the order of its entries carries no meaning.
        /// Swapping the two arguments at the call site would still compile, because both are plain
        /// strings, and would silently store each currency under the other key.
        /// </summary>
        public static FormattableResource GetExchangeRateNotFound(string sourceCurrency, string targetCurrency)
        {
            return new FormattableResource("ExchangeRateNotFound", "BusinessErrors", new Dictionary<string, string>{{ "sourceCurrency", sourceCurrency }, { "targetCurrency", targetCurrency }});
        }
        /// <summary>
        /// Here order does matter: names and values are two positional arrays. "sourceCurrency" at
        /// index 0 pairs with sourceCurrency at index 0, and "targetCurrency" at index 1 pairs with
        /// targetCurrency. For the example above the factory receives ["sourceCurrency",
        /// "targetCurrency"] and ["EUR", "PLN"]. Reordering only one array would bind each name to
        /// the other currency.
        /// </summary>
        public static FormattableString GetExchangeRateNotFoundFormattableString(string sourceCurrency, string targetCurrency)
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ExchangeRateNotFound, new[] { "sourceCurrency", "targetCurrency" }, new object[] { sourceCurrency, targetCurrency });
        }
        /// <summary>
        /// The external integration errors that follow are mostly parameterless. Only the document,
        /// product set and shipment errors further down carry an identifier, each under a single
        /// key named after its parameter.
        /// </summary>
        public static FormattableResource GetExternalIntegrationDefaultTargetDocumentTypeNotFound()
        {
            return new FormattableResource("ExternalIntegrationDefaultTargetDocumentTypeNotFound", "BusinessErrors", null);
        }
        public static FormattableString GetExternalIntegrationDefaultTargetDocumentTypeNotFoundFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ExternalIntegrationDefaultTargetDocumentTypeNotFound, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetExternalIntegrationDocumentAlreadyConfirmed()
        {
            return new FormattableResource("ExternalIntegrationDocumentAlreadyConfirmed", "BusinessErrors", null);
        }
        public static FormattableString GetExternalIntegrationDocumentAlreadyConfirmedFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ExternalIntegrationDocumentAlreadyConfirmed, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetExternalIntegrationDocumentCategoryNameFieldForDocumentCreatedByWmsDoesNotExist()
        {
            return new FormattableResource("ExternalIntegrationDocumentCategoryNameFieldForDocumentCreatedByWmsDoesNotExist", "BusinessErrors", null);
        }
        public static FormattableString GetExternalIntegrationDocumentCategoryNameFieldForDocumentCreatedByWmsDoesNotExistFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ExternalIntegrationDocumentCategoryNameFieldForDocumentCreatedByWmsDoesNotExist, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetExternalIntegrationDocumentNotConfirmedYet()
        {
            return new FormattableResource("ExternalIntegrationDocumentNotConfirmedYet", "BusinessErrors", null);
        }
        public static FormattableString GetExternalIntegrationDocumentNotConfirmedYetFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ExternalIntegrationDocumentNotConfirmedYet, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// GetExternalIntegrationDocumentNotFound("A-17") yields the single entry "documentId"
        /// mapped to "A-17". The identifier is typed as string, so a numeric or composite document
        /// id has to be converted to text before the call; that text is stored unchanged.
        /// </summary>
        public static FormattableResource GetExternalIntegrationDocumentNotFound(string documentId)
        {
            return new FormattableResource("ExternalIntegrationDocumentNotFound", "BusinessErrors", new Dictionary<string, string>{{ "documentId", documentId }});
        }
        /// <summary>
        /// Both arrays hold one element here: with documentId = "A-17" the factory gets
        /// ["documentId"] and ["A-17"]. The object[] values array could take non-string values, but
        /// the parameter type limits callers to strings. This keeps the string form in line with
        /// the string-only dictionary of the sibling method.
        /// </summary>
        public static FormattableString GetExternalIntegrationDocumentNotFoundFormattableString(string documentId)
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ExternalIntegrationDocumentNotFound, new[] { "documentId" }, new object[] { documentId });
        }
        public static FormattableResource GetExternalIntegrationDocumentSerieDoesNotExist()
        {
            return new FormattableResource("ExternalIntegrationDocumentSerieDoesNotExist", "BusinessErrors", null);
        }
        public static FormattableString GetExternalIntegrationDocumentSerieDoesNotExistFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ExternalIntegrationDocumentSerieDoesNotExist, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// The first-import, already-realized and warehouse-not-found errors take no values, so
        /// each resource differs from the others only by its key string.
        /// </summary>
        public static FormattableResource GetExternalIntegrationNoDocumentDataForFirstImport()
        {
            return new FormattableResource("ExternalIntegrationNoDocumentDataForFirstImport", "BusinessErrors", null);
        }
        public static FormattableString GetExternalIntegrationNoDocumentDataForFirstImportFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ExternalIntegrationNoDocumentDataForFirstImport, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetExternalIntegrationOrderAlreadyRealized()
        {
            return new FormattableResource("ExternalIntegrationOrderAlreadyRealized", "BusinessErrors", null);
        }
        public static FormattableString GetExternalIntegrationOrderAlreadyRealizedFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ExternalIntegrationOrderAlreadyRealized, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// The three product set errors here all key their value as "productSetId", so one
        /// placeholder name serves all three messages. The key string must match the BusinessErrors
        /// member used in the sibling method character for character. This matters most for long
        /// keys like this one, where a one-letter difference is easy to miss.
        /// </summary>
        public static FormattableResource GetExternalIntegrationProductSetHasComponenetsWithNotSupportedQuantity(string productSetId)
        {
            return new FormattableResource("ExternalIntegrationProductSetHasComponenetsWithNotSupportedQuantity", "BusinessErrors", new Dictionary<string, string>{{ "productSetId", productSetId }});
        }
        public static FormattableString GetExternalIntegrationProductSetHasComponenetsWithNotSupportedQuantityFormattableString(string productSetId)
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ExternalIntegrationProductSetHasComponenetsWithNotSupportedQuantity, new[] { "productSetId" }, new object[] { productSetId });
        }
        /// <summary>
        /// GetExternalIntegrationProductSetHasMoreComponentsInRecipeThanPossibleToFetchFromDb("SET-5")
        /// yields {"productSetId": "SET-5"}. Only the set is identified, not the number of
        /// components involved, because no count is passed.
        /// </summary>
        public static FormattableResource GetExternalIntegrationProductSetHasMoreComponentsInRecipeThanPossibleToFetchFromDb(string productSetId)
        {
            return new FormattableResource("ExternalIntegrationProductSetHasMoreComponentsInRecipeThanPossibleToFetchFromDb", "BusinessErrors", new Dictionary<string, string>{{ "productSetId", productSetId }});
        }
        public static FormattableString GetExternalIntegrationProductSetHasMoreComponentsInRecipeThanPossibleToFetchFromDbFormattableString(string productSetId)
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ExternalIntegrationProductSetHasMoreComponentsInRecipeThanPossibleToFetchFromDb, new[] { "productSetId" }, new object[] { productSetId });
        }
        /// <summary>
        /// The key describes a set listed among its own components. The value recorded is that one
        /// set id: "SET-5" gives the single entry "productSetId" mapped to "SET-5".
        /// </summary>
        public static FormattableResource GetExternalIntegrationProductSetIsComponentOfItself(string productSetId)
        {
            return new FormattableResource("ExternalIntegrationProductSetIsComponentOfItself", "BusinessErrors", new Dictionary<string, string>{{ "productSetId", productSetId }});
        }
        public static FormattableString GetExternalIntegrationProductSetIsComponentOfItselfFormattableString(string productSetId)
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ExternalIntegrationProductSetIsComponentOfItself, new[] { "productSetId" }, new object[] { productSetId });
        }
        /// <summary>
        /// GetExternalIntegrationShipmentNotConfirmed("SH-3") yields the entry "shipmentId" mapped
        /// to "SH-3", and the string form receives ["shipmentId"] and ["SH-3"].
        /// </summary>
        public static FormattableResource GetExternalIntegrationShipmentNotConfirmed(string shipmentId)
        {
            return new FormattableResource("ExternalIntegrationShipmentNotConfirmed", "BusinessErrors", new Dictionary<string, string>{{ "shipmentId", shipmentId }});
        }
        public static FormattableString GetExternalIntegrationShipmentNotConfirmedFormattableString(string shipmentId)
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ExternalIntegrationShipmentNotConfirmed, new[] { "shipmentId" }, new object[] { shipmentId });
        }
        public static FormattableResource GetExternalIntegrationWarehouseNotFound()
        {
            return new FormattableResource("ExternalIntegrationWarehouseNotFound", "BusinessErrors", null);
        }
        public static FormattableString GetExternalIntegrationWarehouseNotFoundFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ExternalIntegrationWarehouseNotFound, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// The WmsAction, WmsNumber, WmsParcelTrackingNumbers and WmsState errors take no values,
        /// so the message key alone tells which field or field value is missing. Neither the
        /// document nor the field contents can be passed through these methods.
        /// </summary>
        public static FormattableResource GetExternalIntegrationWmsActionFieldDoesNotExist()
        {
            return new FormattableResource("ExternalIntegrationWmsActionFieldDoesNotExist", "BusinessErrors", null);
        }
        public static FormattableString GetExternalIntegrationWmsActionFieldDoesNotExistFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ExternalIntegrationWmsActionFieldDoesNotExist, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetExternalIntegrationWmsActionFieldInWmsValueDoesNotExist()
        {
            return new FormattableResource("ExternalIntegrationWmsActionFieldInWmsValueDoesNotExist", "BusinessErrors", null);
        }
        public static FormattableString GetExternalIntegrationWmsActionFieldInWmsValueDoesNotExistFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ExternalIntegrationWmsActionFieldInWmsValueDoesNotExist, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetExternalIntegrationWmsActionFieldSendtoWmsValueDoesNotExist()
        {
            return new FormattableResource("ExternalIntegrationWmsActionFieldSendtoWmsValueDoesNotExist", "BusinessErrors", null);
        }
        public static FormattableString GetExternalIntegrationWmsActionFieldSendtoWmsValueDoesNotExistFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ExternalIntegrationWmsActionFieldSendtoWmsValueDoesNotExist, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetExternalIntegrationWmsNumberFieldDoesNotExist()
        {
            return new FormattableResource("ExternalIntegrationWmsNumberFieldDoesNotExist", "BusinessErrors", null);
        }
        public static FormattableString GetExternalIntegrationWmsNumberFieldDoesNotExistFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ExternalIntegrationWmsNumberFieldDoesNotExist, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetExternalIntegrationWmsParcelTrackingNumbersFieldDoesNotExist()
        {
            return new FormattableResource("ExternalIntegrationWmsParcelTrackingNumbersFieldDoesNotExist", "BusinessErrors", null);
        }
        public static FormattableString GetExternalIntegrationWmsParcelTrackingNumbersFieldDoesNotExistFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ExternalIntegrationWmsParcelTrackingNumbersFieldDoesNotExist, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetExternalIntegrationWmsStateFieldDoesNotExist()
        {
            return new FormattableResource("ExternalIntegrationWmsStateFieldDoesNotExist", "BusinessErrors", null);
        }
        public static FormattableString GetExternalIntegrationWmsStateFieldDoesNotExistFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ExternalIntegrationWmsStateFieldDoesNotExist, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// InvalidSaleValue carries no value, so the offending amount does not travel with the
        /// error in either form.
        /// </summary>
        public static FormattableResource GetInvalidSaleValue()
        {
            return new FormattableResource("InvalidSaleValue", "BusinessErrors", null);
        }
        public static FormattableString GetInvalidSaleValueFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.InvalidSaleValue, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// The key MoveInventoryInventoryDoestExist is passed exactly as spelled, and the string
        /// form reads the BusinessErrors member of the same spelling, so the two must be edited
        /// together.
        /// </summary>
        public static FormattableResource GetMoveInventoryInventoryDoestExist()
        {
            return new FormattableResource("MoveInventoryInventoryDoestExist", "BusinessErrors", null);
        }
        public static FormattableString GetMoveInventoryInventoryDoestExistFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.MoveInventoryInventoryDoestExist, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// Reuses the placeholder name "targetCurrency" from the exchange rate error above, so both
        /// messages refer to the target currency the same way.
        /// GetNoExchangeRateProviderConfiguredForTargetCurrency("USD") yields the single entry
        /// "targetCurrency" mapped to "USD".
        /// </summary>
        public static FormattableResource GetNoExchangeRateProviderConfiguredForTargetCurrency(string targetCurrency)
        {
            return new FormattableResource("NoExchangeRateProviderConfiguredForTargetCurrency", "BusinessErrors", new Dictionary<string, string>{{ "targetCurrency", targetCurrency }});
        }
        public static FormattableString GetNoExchangeRateProviderConfiguredForTargetCurrencyFormattableString(string targetCurrency)
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.NoExchangeRateProviderConfiguredForTargetCurrency, new[] { "targetCurrency" }, new object[] { targetCurrency });
        }
        /// <summary>
        /// Several missing products travel as one string, so they have to be joined first: ids 12
        /// and 15 joined as "12, 15" give the entry "missingProductIds" mapped to "12, 15". An
        /// empty string is stored as is, because nothing here rejects an empty list.
        /// </summary>
        public static FormattableResource GetEasyStorageProductLinesMergeMissingProducts(string missingProductIds)
        {
            return new FormattableResource("EasyStorageProductLinesMergeMissingProducts", "BusinessErrors", new Dictionary<string, string>{{ "missingProductIds", missingProductIds }});
        }
        /// <summary>
        /// The string form gets ["missingProductIds"] and ["12, 15"] for the same input. The joined
        /// text is one value, not one value per product.
        /// </summary>
        public static FormattableString GetEasyStorageProductLinesMergeMissingProductsFormattableString(string missingProductIds)
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.EasyStorageProductLinesMergeMissingProducts, new[] { "missingProductIds" }, new object[] { missingProductIds });
        }
        /// <summary>
        /// The two stocktake errors take no values, so neither the owners nor the zone involved are
        /// part of the error.
        /// </summary>
        public static FormattableResource GetStocktakeBetweenOwnersIsNotAllowed()
        {
            return new FormattableResource("StocktakeBetweenOwnersIsNotAllowed", "BusinessErrors", null);
        }
        public static FormattableString GetStocktakeBetweenOwnersIsNotAllowedFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.StocktakeBetweenOwnersIsNotAllowed, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetStocktakeIsNotAllowedInZone()
        {
            return new FormattableResource("StocktakeIsNotAllowedInZone", "BusinessErrors", null);
        }
        public static FormattableString GetStocktakeIsNotAllowedInZoneFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.StocktakeIsNotAllowedInZone, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// Each value is stored under its own key, "result" and "error". With result = "5" and
        /// error = "denied" the dictionary holds two entries. A repeated key in this initializer
        /// would make the Add call behind it throw ArgumentException when the method runs, not at
        /// compile time.
        /// </summary>
        public static FormattableResource GetXlLoginFailed(string result, string error)
        {
            return new FormattableResource("XlLoginFailed", "BusinessErrors", new Dictionary<string, string>{{ "result", result }, { "error", error }});
        }
        /// <summary>
        /// Both arrays keep the order result, then error, so for the same input the factory
        /// receives ["result", "error"] and ["5", "denied"]. Swapping the arguments at the call
        /// site would swap the values, since both are strings.
        /// </summary>
        public static FormattableString GetXlLoginFailedFormattableString(string result, string error)
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.XlLoginFailed, new[] { "result", "error" }, new object[] { result, error });
        }
        /// <summary>
        /// Mirrors the login failure: same two keys in the same order, differing only in the
        /// message key.
        /// </summary>
        public static FormattableResource GetXlLogoutFailed(string result, string error)
        {
            return new FormattableResource("XlLogoutFailed", "BusinessErrors", new Dictionary<string, string>{{ "result", result }, { "error", error }});
        }
        public static FormattableString GetXlLogoutFailedFormattableString(string result, string error)
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.XlLogoutFailed, new[] { "result", "error" }, new object[] { result, error });
        }
        /// <summary>
        /// All package errors arrive as one string under "errors". Several errors must therefore be
        /// combined into one text first, for example "weight missing; size missing".
        /// </summary>
        public static FormattableResource GetCannotCreatePackages(string errors)
        {
            return new FormattableResource("CannotCreatePackages", "BusinessErrors", new Dictionary<string, string>{{ "errors", errors }});
        }
        public static FormattableString GetCannotCreatePackagesFormattableString(string errors)
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.CannotCreatePackages, new[] { "errors" }, new object[] { errors });
        }
        /// <summary>
        /// The two partially created errors take no values, so they do not identify which documents
        /// were or were not created.
        /// </summary>
        public static FormattableResource GetCreateExpenseIncomeDocumentPartiallyCreated()
        {
            return new FormattableResource("CreateExpenseIncomeDocumentPartiallyCreated", "BusinessErrors", null);
        }
        public static FormattableString GetCreateExpenseIncomeDocumentPartiallyCreatedFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.CreateExpenseIncomeDocumentPartiallyCreated, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetProductMoveBetweenWarehousesDocumentPartiallyCreated()
        {
            return new FormattableResource("ProductMoveBetweenWarehousesDocumentPartiallyCreated", "BusinessErrors", null);
        }
        public static FormattableString GetProductMoveBetweenWarehousesDocumentPartiallyCreatedFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ProductMoveBetweenWarehousesDocumentPartiallyCreated, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetNotEnoughStockAvailableInStorage()
        {
            return new FormattableResource("NotEnoughStockAvailableInStorage", "BusinessErrors", null);
        }
        public static FormattableString GetNotEnoughStockAvailableInStorageFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.NotEnoughStockAvailableInStorage, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// GetStorageIsLocked("Location", "42") yields {"storageType": "Location", "storageId":
        /// "42"}. The type is passed as text rather than as an enum, so whatever spelling the
        /// caller uses is stored unchanged. GetMoveStorageDoesntExist below reuses the same pair of
        /// keys.
        /// </summary>
        public static FormattableResource GetStorageIsLocked(string storageType, string storageId)
        {
            return new FormattableResource("StorageIsLocked", "BusinessErrors", new Dictionary<string, string>{{ "storageType", storageType }, { "storageId", storageId }});
        }
        /// <summary>
        /// Positional arrays again: index 0 pairs "storageType" with the type and index 1 pairs
        /// "storageId" with the id. For the example above the factory receives ["storageType",
        /// "storageId"] and ["Location", "42"].
        /// </summary>
        public static FormattableString GetStorageIsLockedFormattableString(string storageType, string storageId)
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.StorageIsLocked, new[] { "storageType", "storageId" }, new object[] { storageType, storageId });
        }
        /// <summary>
        /// The container is identified by barcode rather than by id: with containerBarcode =
        /// "C-001" the only entry is "containerBarcode" mapped to "C-001".
        /// </summary>
        public static FormattableResource GetMoveContainerOnLocationIsAlreadyOtherContainer(string containerBarcode)
        {
            return new FormattableResource("MoveContainerOnLocationIsAlreadyOtherContainer", "BusinessErrors", new Dictionary<string, string>{{ "containerBarcode", containerBarcode }});
        }
        public static FormattableString GetMoveContainerOnLocationIsAlreadyOtherContainerFormattableString(string containerBarcode)
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.MoveContainerOnLocationIsAlreadyOtherContainer, new[] { "containerBarcode" }, new object[] { containerBarcode });
        }
        /// <summary>
        /// The three MoveOnShelfLocationThereIsDifferentSkus errors differ only in the last part of
        /// the key (Container, ShelfLocation, Location), naming what holds the other SKUs. None of
        /// them carries the SKUs themselves.
        /// </summary>
        public static FormattableResource GetMoveOnShelfLocationThereIsDifferentSkusThanOnContainer()
        {
            return new FormattableResource("MoveOnShelfLocationThereIsDifferentSkusThanOnContainer", "BusinessErrors", null);
        }
        public static FormattableString GetMoveOnShelfLocationThereIsDifferentSkusThanOnContainerFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.MoveOnShelfLocationThereIsDifferentSkusThanOnContainer, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetMoveOnShelfLocationThereIsDifferentSkusThanOnShelfLocation()
        {
            return new FormattableResource("MoveOnShelfLocationThereIsDifferentSkusThanOnShelfLocation", "BusinessErrors", null);
        }
        public static FormattableString GetMoveOnShelfLocationThereIsDifferentSkusThanOnShelfLocationFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.MoveOnShelfLocationThereIsDifferentSkusThanOnShelfLocation, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetMoveOnShelfLocationThereIsDifferentSkusThanOnLocation()
        {
            return new FormattableResource("MoveOnShelfLocationThereIsDifferentSkusThanOnLocation", "BusinessErrors", null);
        }
        public static FormattableString GetMoveOnShelfLocationThereIsDifferentSkusThanOnLocationFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.MoveOnShelfLocationThereIsDifferentSkusThanOnLocation, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetMoveContainerMoveManySkuFromContainerToShelfLocationIsNotAllowed()
        {
            return new FormattableResource("MoveContainerMoveManySkuFromContainerToShelfLocationIsNotAllowed", "BusinessErrors", null);
        }
        public static FormattableString GetMoveContainerMoveManySkuFromContainerToShelfLocationIsNotAllowedFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.MoveContainerMoveManySkuFromContainerToShelfLocationIsNotAllowed, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// Uses the same storageType and storageId keys as GetStorageIsLocked, in the same order.
        /// Values already gathered for one of these messages can be passed unchanged to the other.
        /// </summary>
        public static FormattableResource GetMoveStorageDoesntExist(string storageType, string storageId)
        {
            return new FormattableResource("MoveStorageDoesntExist", "BusinessErrors", new Dictionary<string, string>{{ "storageType", storageType }, { "storageId", storageId }});
        }
        public static FormattableString GetMoveStorageDoesntExistFormattableString(string storageType, string storageId)
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.MoveStorageDoesntExist, new[] { "storageType", "storageId" }, new object[] { storageType, storageId });
        }
        /// <summary>
        /// The container barcode comes first and the location barcode second in the parameters, the
        /// dictionary and both arrays. GetStorageHasActiveStocktakeContainer("C-001", "L-01-02")
        /// yields {"containerBarcode": "C-001", "locationBarcode": "L-01-02"}. The location-only
        /// variant below reuses the "locationBarcode" key.
        /// </summary>
        public static FormattableResource GetStorageHasActiveStocktakeContainer(string containerBarcode, string locationBarcode)
        {
            return new FormattableResource("StorageHasActiveStocktakeContainer", "BusinessErrors", new Dictionary<string, string>{{ "containerBarcode", containerBarcode }, { "locationBarcode", locationBarcode }});
        }
        /// <summary>
        /// For the same input the factory receives ["containerBarcode", "locationBarcode"] and
        /// ["C-001", "L-01-02"]. Because both parameters are strings, passing them in reverse order
        /// compiles and puts each barcode under the other name.
        /// </summary>
        public static FormattableString GetStorageHasActiveStocktakeContainerFormattableString(string containerBarcode, string locationBarcode)
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.StorageHasActiveStocktakeContainer, new[] { "containerBarcode", "locationBarcode" }, new object[] { containerBarcode, locationBarcode });
        }
        public static FormattableResource GetStorageHasActiveStocktakeLocation(string locationBarcode)
        {
            return new FormattableResource("StorageHasActiveStocktakeLocation", "BusinessErrors", new Dictionary<string, string>{{ "locationBarcode", locationBarcode }});
        }
        public static FormattableString GetStorageHasActiveStocktakeLocationFormattableString(string locationBarcode)
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.StorageHasActiveStocktakeLocation, new[] { "locationBarcode" }, new object[] { locationBarcode });
        }
        /// <summary>
        /// MoveSourceStorageAndDestinationStorageAreTheSame and
        /// MoveDestinationStorageIsNotShelfOrContainer take no values, so the storages involved are
        /// not part of either error.
        /// </summary>
        public static FormattableResource GetMoveSourceStorageAndDestinationStorageAreTheSame()
        {
            return new FormattableResource("MoveSourceStorageAndDestinationStorageAreTheSame", "BusinessErrors", null);
        }
        public static FormattableString GetMoveSourceStorageAndDestinationStorageAreTheSameFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.MoveSourceStorageAndDestinationStorageAreTheSame, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetMoveDestinationStorageIsNotShelfOrContainer()
        {
            return new FormattableResource("MoveDestinationStorageIsNotShelfOrContainer", "BusinessErrors", null);
        }
        public static FormattableString GetMoveDestinationStorageIsNotShelfOrContainerFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.MoveDestinationStorageIsNotShelfOrContainer, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// The blocking product codes travel as one string, so several codes have to be joined
        /// beforehand. Codes "A1" and "B2" joined as "A1, B2" give the single entry
        /// "productCodesThatBlockMoves" mapped to "A1, B2".
        /// </summary>
        public static FormattableResource GetMovementBetweenEmptyOwnerAndOtherOwnerWithoutProductIdInOwnerWarehouse(string productCodesThatBlockMoves)
        {
            return new FormattableResource("MovementBetweenEmptyOwnerAndOtherOwnerWithoutProductIdInOwnerWarehouse", "BusinessErrors", new Dictionary<string, string>{{ "productCodesThatBlockMoves", productCodesThatBlockMoves }});
        }
        public static FormattableString GetMovementBetweenEmptyOwnerAndOtherOwnerWithoutProductIdInOwnerWarehouseFormattableString(string productCodesThatBlockMoves)
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.MovementBetweenEmptyOwnerAndOtherOwnerWithoutProductIdInOwnerWarehouse, new[] { "productCodesThatBlockMoves" }, new object[] { productCodesThatBlockMoves });
        }
        /// <summary>
        /// The operator task errors from here on take no values, so the task involved is not named
        /// in the error. This includes the assignment, completion, existence and cancellation
        /// errors further down.
        /// </summary>
        public static FormattableResource GetOperatorTaskIsPendingForSourceStorage()
        {
            return new FormattableResource("OperatorTaskIsPendingForSourceStorage", "BusinessErrors", null);
        }
        public static FormattableString GetOperatorTaskIsPendingForSourceStorageFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.OperatorTaskIsPendingForSourceStorage, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// The delivery errors here carry no delivery identifier in either form.
        /// </summary>
        public static FormattableResource GetCannotReceiveProductsInAlreadyReceivedDelivery()
        {
            return new FormattableResource("CannotReceiveProductsInAlreadyReceivedDelivery", "BusinessErrors", null);
        }
        public static FormattableString GetCannotReceiveProductsInAlreadyReceivedDeliveryFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.CannotReceiveProductsInAlreadyReceivedDelivery, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetDeliveryDoesntExist()
        {
            return new FormattableResource("DeliveryDoesntExist", "BusinessErrors", null);
        }
        public static FormattableString GetDeliveryDoesntExistFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.DeliveryDoesntExist, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetDeliveryDestinationZoneIsNotSelected()
        {
            return new FormattableResource("DeliveryDestinationZoneIsNotSelected", "BusinessErrors", null);
        }
        public static FormattableString GetDeliveryDestinationZoneIsNotSelectedFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.DeliveryDestinationZoneIsNotSelected, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// Both free-location errors, for putaway and for multi-pick sale control, take no values,
        /// so the zone that was searched is not part of the error.
        /// </summary>
        public static FormattableResource GetCannotCreatePutawayTaskNoFreeLocation()
        {
            return new FormattableResource("CannotCreatePutawayTaskNoFreeLocation", "BusinessErrors", null);
        }
        public static FormattableString GetCannotCreatePutawayTaskNoFreeLocationFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.CannotCreatePutawayTaskNoFreeLocation, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetThereIsNoFreeLocationInZoneForMultiPickSaleControl()
        {
            return new FormattableResource("ThereIsNoFreeLocationInZoneForMultiPickSaleControl", "BusinessErrors", null);
        }
        public static FormattableString GetThereIsNoFreeLocationInZoneForMultiPickSaleControlFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ThereIsNoFreeLocationInZoneForMultiPickSaleControl, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// No package, product or quantity is passed, so the amount that could not be decreased is
        /// not recorded with this error.
        /// </summary>
        public static FormattableResource GetInSelectedDispatchPackageThereIsNotEnoughAmountOfProductToBeDecreased()
        {
            return new FormattableResource("InSelectedDispatchPackageThereIsNotEnoughAmountOfProductToBeDecreased", "BusinessErrors", null);
        }
        public static FormattableString GetInSelectedDispatchPackageThereIsNotEnoughAmountOfProductToBeDecreasedFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.InSelectedDispatchPackageThereIsNotEnoughAmountOfProductToBeDecreased, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetControlCannotConfirmMoreThanPicked()
        {
            return new FormattableResource("ControlCannotConfirmMoreThanPicked", "BusinessErrors", null);
        }
        public static FormattableString GetControlCannotConfirmMoreThanPickedFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ControlCannotConfirmMoreThanPicked, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetOperatorTaskAssignedToDifferentUser()
        {
            return new FormattableResource("OperatorTaskAssignedToDifferentUser", "BusinessErrors", null);
        }
        public static FormattableString GetOperatorTaskAssignedToDifferentUserFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.OperatorTaskAssignedToDifferentUser, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetOperatorTaskAlreadyCompleted()
        {
            return new FormattableResource("OperatorTaskAlreadyCompleted", "BusinessErrors", null);
        }
        public static FormattableString GetOperatorTaskAlreadyCompletedFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.OperatorTaskAlreadyCompleted, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetOperatorTaskDoesntExist()
        {
            return new FormattableResource("OperatorTaskDoesntExist", "BusinessErrors", null);
        }
        public static FormattableString GetOperatorTaskDoesntExistFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.OperatorTaskDoesntExist, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetOperatorTaskCanceled()
        {
            return new FormattableResource("OperatorTaskCanceled", "BusinessErrors", null);
        }
        public static FormattableString GetOperatorTaskCanceledFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.OperatorTaskCanceled, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// ContainerIsLocked takes no values, unlike GetStorageIsLocked above, which records the
        /// storage type and id. Choosing this one leaves that detail out.
        /// </summary>
        public static FormattableResource GetContainerIsLocked()
        {
            return new FormattableResource("ContainerIsLocked", "BusinessErrors", null);
        }
        public static FormattableString GetContainerIsLockedFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ContainerIsLocked, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetCannotFinishEmptyContainerDuringPicking()
        {
            return new FormattableResource("CannotFinishEmptyContainerDuringPicking", "BusinessErrors", null);
        }
        public static FormattableString GetCannotFinishEmptyContainerDuringPickingFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.CannotFinishEmptyContainerDuringPicking, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetScannedProductIdDoesNotMatchWithProductIdInTask()
        {
            return new FormattableResource("ScannedProductIdDoesNotMatchWithProductIdInTask", "BusinessErrors", null);
        }
        public static FormattableString GetScannedProductIdDoesNotMatchWithProductIdInTaskFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ScannedProductIdDoesNotMatchWithProductIdInTask, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// ContainerIsNotEmpty and CannotFinishEmptyContainerDuringPicking above describe opposite
        /// container states under separate keys. Neither carries the container barcode, unlike
        /// GetMoveContainerOnLocationIsAlreadyOtherContainer, which does.
        /// </summary>
        public static FormattableResource GetContainerIsNotEmpty()
        {
            return new FormattableResource("ContainerIsNotEmpty", "BusinessErrors", null);
        }
        public static FormattableString GetContainerIsNotEmptyFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ContainerIsNotEmpty, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// The two multi-pick creation errors report that at least one sale failed a condition but
        /// take no list of sales, so which sales failed is not carried.
        /// </summary>
        public static FormattableResource GetCreateMultiPickAtLeastOneSaleIsAlreadyInMultiGroup()
        {
            return new FormattableResource("CreateMultiPickAtLeastOneSaleIsAlreadyInMultiGroup", "BusinessErrors", null);
        }
        public static FormattableString GetCreateMultiPickAtLeastOneSaleIsAlreadyInMultiGroupFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.CreateMultiPickAtLeastOneSaleIsAlreadyInMultiGroup, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetCreateMultiPickAtLeastOneSaleIsInNotAllocatedState()
        {
            return new FormattableResource("CreateMultiPickAtLeastOneSaleIsInNotAllocatedState", "BusinessErrors", null);
        }
        public static FormattableString GetCreateMultiPickAtLeastOneSaleIsInNotAllocatedStateFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.CreateMultiPickAtLeastOneSaleIsInNotAllocatedState, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetConvertProductNoChanges()
        {
            return new FormattableResource("ConvertProductNoChanges", "BusinessErrors", null);
        }
        public static FormattableString GetConvertProductNoChangesFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ConvertProductNoChanges, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// ConcurrencyError and UpdateError further down are generic, parameterless errors. Like
        /// every parameterless pair, they build identical resource contents on each call.
        /// </summary>
        public static FormattableResource GetConcurrencyError()
        {
            return new FormattableResource("ConcurrencyError", "BusinessErrors", null);
        }
        public static FormattableString GetConcurrencyErrorFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ConcurrencyError, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetConvertProductWholeInventoryRequired()
        {
            return new FormattableResource("ConvertProductWholeInventoryRequired", "BusinessErrors", null);
        }
        public static FormattableString GetConvertProductWholeInventoryRequiredFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ConvertProductWholeInventoryRequired, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetUpdateError()
        {
            return new FormattableResource("UpdateError", "BusinessErrors", null);
        }
        public static FormattableString GetUpdateErrorFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.UpdateError, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// ContainerHoldsProductsNotIncludedInTask and ContainerDoesNotHoldProductFromTask, below,
        /// are separate keys for opposite mismatches between container contents and a task. Neither
        /// passes product or task ids.
        /// </summary>
        public static FormattableResource GetContainerHoldsProductsNotIncludedInTask()
        {
            return new FormattableResource("ContainerHoldsProductsNotIncludedInTask", "BusinessErrors", null);
        }
        public static FormattableString GetContainerHoldsProductsNotIncludedInTaskFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ContainerHoldsProductsNotIncludedInTask, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetContainerDoesNotHoldProductFromTask()
        {
            return new FormattableResource("ContainerDoesNotHoldProductFromTask", "BusinessErrors", null);
        }
        public static FormattableString GetContainerDoesNotHoldProductFromTaskFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ContainerDoesNotHoldProductFromTask, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// Like the scanned-product mismatch earlier, the scanned-container mismatch passes neither
        /// the scanned id nor the expected id.
        /// </summary>
        public static FormattableResource GetScannedContainerIdDoesNotMatchWithContainerIdInTask()
        {
            return new FormattableResource("ScannedContainerIdDoesNotMatchWithContainerIdInTask", "BusinessErrors", null);
        }
        public static FormattableString GetScannedContainerIdDoesNotMatchWithContainerIdInTaskFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ScannedContainerIdDoesNotMatchWithContainerIdInTask, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// The move restrictions that follow are all parameterless keys, from many-SKU moves to a
        /// shelf location through to an empty source storage.
        /// </summary>
        public static FormattableResource GetMoveManySkuFromLocationToShelfLocationIsNotAllowed()
        {
            return new FormattableResource("MoveManySkuFromLocationToShelfLocationIsNotAllowed", "BusinessErrors", null);
        }
        public static FormattableString GetMoveManySkuFromLocationToShelfLocationIsNotAllowedFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.MoveManySkuFromLocationToShelfLocationIsNotAllowed, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetMoveAllProductsFromBulkLocationIsNotAllowed()
        {
            return new FormattableResource("MoveAllProductsFromBulkLocationIsNotAllowed", "BusinessErrors", null);
        }
        public static FormattableString GetMoveAllProductsFromBulkLocationIsNotAllowedFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.MoveAllProductsFromBulkLocationIsNotAllowed, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetMoveProductToDispatchZoneIsNotAllowed()
        {
            return new FormattableResource("MoveProductToDispatchZoneIsNotAllowed", "BusinessErrors", null);
        }
        public static FormattableString GetMoveProductToDispatchZoneIsNotAllowedFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.MoveProductToDispatchZoneIsNotAllowed, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetMoveDestinationStorageMustBeLocation()
        {
            return new FormattableResource("MoveDestinationStorageMustBeLocation", "BusinessErrors", null);
        }
        public static FormattableString GetMoveDestinationStorageMustBeLocationFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.MoveDestinationStorageMustBeLocation, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetMoveSourceStorageIsEmpty()
        {
            return new FormattableResource("MoveSourceStorageIsEmpty", "BusinessErrors", null);
        }
        public static FormattableString GetMoveSourceStorageIsEmptyFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.MoveSourceStorageIsEmpty, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// Eight values are stored under eight distinct keys named after the parameters. The new
        /// expiration date comes before the new manufacturing date, but the existing manufacturing
        /// date comes before the existing expiration date. Callers passing arguments by position
        /// must follow that order exactly, or use named arguments. All values are strings, so any
        /// date formatting happens before the call, and a repeated key in this initializer would
        /// throw ArgumentException at run time.
        /// </summary>
        public static FormattableResource GetCannotStoreSameProductWithDifferentAttributesOnSameLocation(string newExpirationDate, string newManufacturingDate, string newBatchNumber, string newDeliveryNumber, string existingManufacturingDate, string existingExpirationDate, string existingBatchNumber, string existingDeliveryNumber)
        {
            return new FormattableResource("CannotStoreSameProductWithDifferentAttributesOnSameLocation", "BusinessErrors", new Dictionary<string, string>{{ "newExpirationDate", newExpirationDate }, { "newManufacturingDate", newManufacturingDate }, { "newBatchNumber", newBatchNumber }, { "newDeliveryNumber", newDeliveryNumber }, { "existingManufacturingDate", existingManufacturingDate }, { "existingExpirationDate", existingExpirationDate }, { "existingBatchNumber", existingBatchNumber }, { "existingDeliveryNumber", existingDeliveryNumber }});
        }
        /// <summary>
        /// The names array and the values array list the eight items in parameter order, so index i
        /// of one pairs with index i of the other. Index 0 is "newExpirationDate" with
        /// newExpirationDate, and index 4 is "existingManufacturingDate" with
        /// existingManufacturingDate. Both arrays have length 8, and editing one list without the
        /// other shifts every later pairing.
        /// </summary>
        public static FormattableString GetCannotStoreSameProductWithDifferentAttributesOnSameLocationFormattableString(string newExpirationDate, string newManufacturingDate, string newBatchNumber, string newDeliveryNumber, string existingManufacturingDate, string existingExpirationDate, string existingBatchNumber, string existingDeliveryNumber)
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.CannotStoreSameProductWithDifferentAttributesOnSameLocation, new[] { "newExpirationDate", "newManufacturingDate", "newBatchNumber", "newDeliveryNumber", "existingManufacturingDate", "existingExpirationDate", "existingBatchNumber", "existingDeliveryNumber" }, new object[] { newExpirationDate, newManufacturingDate, newBatchNumber, newDeliveryNumber, existingManufacturingDate, existingExpirationDate, existingBatchNumber, existingDeliveryNumber });
        }
        /// <summary>
        /// The owner errors here, for destination storage and for purchase products, take no
        /// values, so the owners involved are not carried with the error.
        /// </summary>
        public static FormattableResource GetDestinationStorageBelongsToDifferentOwner()
        {
            return new FormattableResource("DestinationStorageBelongsToDifferentOwner", "BusinessErrors", null);
        }
        public static FormattableString GetDestinationStorageBelongsToDifferentOwnerFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.DestinationStorageBelongsToDifferentOwner, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// ProductDoesntExist passes no product id or code in either form.
        /// </summary>
        public static FormattableResource GetProductDoesntExist()
        {
            return new FormattableResource("ProductDoesntExist", "BusinessErrors", null);
        }
        public static FormattableString GetProductDoesntExistFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.ProductDoesntExist, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetPurchaseProductsBelongToDifferentOwner()
        {
            return new FormattableResource("PurchaseProductsBelongToDifferentOwner", "BusinessErrors", null);
        }
        public static FormattableString GetPurchaseProductsBelongToDifferentOwnerFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.PurchaseProductsBelongToDifferentOwner, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// The floating location errors that follow cover changes on a non-empty location, mixed
        /// owners, the default warehouse and the allowed zone type. All of them are parameterless
        /// pairs built the same way as the rest.
        /// </summary>
        public static FormattableResource GetFloatingLocationCanBeChangedOnlyOnEmptyLocation()
        {
            return new FormattableResource("FloatingLocationCanBeChangedOnlyOnEmptyLocation", "BusinessErrors", null);
        }
        public static FormattableString GetFloatingLocationCanBeChangedOnlyOnEmptyLocationFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.FloatingLocationCanBeChangedOnlyOnEmptyLocation, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetFloatingLocationCannotMixDifferentOwners()
        {
            return new FormattableResource("FloatingLocationCannotMixDifferentOwners", "BusinessErrors", null);
        }
        public static FormattableString GetFloatingLocationCannotMixDifferentOwnersFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.FloatingLocationCannotMixDifferentOwners, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetFloatingLocationDefaultWarehouseCannotBeDeleted()
        {
            return new FormattableResource("FloatingLocationDefaultWarehouseCannotBeDeleted", "BusinessErrors", null);
        }
        public static FormattableString GetFloatingLocationDefaultWarehouseCannotBeDeletedFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.FloatingLocationDefaultWarehouseCannotBeDeleted, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetFloatingLocationDefaultWarehouseRequired()
        {
            return new FormattableResource("FloatingLocationDefaultWarehouseRequired", "BusinessErrors", null);
        }
        public static FormattableString GetFloatingLocationDefaultWarehouseRequiredFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.FloatingLocationDefaultWarehouseRequired, Array.Empty<string>(), Array.Empty<object>());
        }
        public static FormattableResource GetFloatingLocationMustBeInAllowedZoneType()
        {
            return new FormattableResource("FloatingLocationMustBeInAllowedZoneType", "BusinessErrors", null);
        }
        public static FormattableString GetFloatingLocationMustBeInAllowedZoneTypeFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.FloatingLocationMustBeInAllowedZoneType, Array.Empty<string>(), Array.Empty<object>());
        }
        /// <summary>
        /// This is the last pair in the class. A new error follows the same two-method shape: a new
        /// key, the "BusinessErrors" set name, and matching names and values for any parameters.
        /// </summary>
        public static FormattableResource GetFloatingLocationOwnerHasNoMainWarehouse()
        {
            return new FormattableResource("FloatingLocationOwnerHasNoMainWarehouse", "BusinessErrors", null);
        }
        /// <summary>
        /// As with every string form here, the text comes from the BusinessErrors member whose name
        /// equals the key in the sibling method, here FloatingLocationOwnerHasNoMainWarehouse.
        /// </summary>
        public static FormattableString GetFloatingLocationOwnerHasNoMainWarehouseFormattableString()
        {
            return FormattableResourceStringFactory.Create(BusinessErrors.FloatingLocationOwnerHasNoMainWarehouse, Array.Empty<string>(), Array.Empty<object>());
        }
    }
}
