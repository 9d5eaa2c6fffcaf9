/*
 * Builds log message descriptors in two forms for each message key. The first is a
 * FormattableResource that keeps the key name, the name of the IntegrationLogDescription class and
 * a dictionary from placeholder name to value. The second is a FormattableString that
 * FormattableResourceStringFactory.Create builds at once from the member's value and two parallel
 * arrays of placeholder names and values. Every key name comes from nameof, so it always names a
 * real member at compile time. The class holds no state, so methods can be called in any order and
 * each call returns a new object. Messages without placeholders use the two-argument constructor
 * and shared empty arrays.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Shared.Resources;
using System;
using System.Collections.Generic;

namespace EasyStorage.Common.Modules.Configuration.Integration.Resources
{
    /// <summary>
    /// Each message key has exactly two methods, Get{Key} and Get{Key}FormattableString, and both
    /// use the same placeholder names in the same order. Adding a message means adding the resource
    /// member and both methods together, with those names kept identical so either form carries the
    /// same name-value pairs.
    /// </summary>
    public static class IntegrationLogDescriptionFormattableResource
    {
        /// <summary>
        /// Stores the key through nameof, so renaming or deleting the CustomerImport member breaks
        /// the build instead of leaving a dangling key. A caller passing "C-1" gets one entry,
        /// reference → "C-1".
        /// </summary>
        public static FormattableResource GetCustomerImport(string reference)
        {
            // The second argument is the resource class name, also taken by nameof; every
            // resource-form method here passes this same value, so all keys are tied to the one
            // class.
            return new FormattableResource(nameof(IntegrationLogDescription.CustomerImport), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "reference", reference },
            });
        }
        /// <summary>
        /// Unlike GetCustomerImport, this reads the CustomerImport member's value at call time
        /// instead of storing its name, and it hands over names and values as two arrays instead of
        /// a dictionary.
        /// </summary>
        public static FormattableString GetCustomerImportFormattableString(string reference)
        {
            // The names array and values array are written index for index, so "reference" at
            // position 0 goes with the reference argument at position 0; both arrays must grow
            // together when a placeholder is added.
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.CustomerImport,
                new[] {
                    "reference"
                },
                new[] {
                    reference
                }
            );
        }
        /// <summary>
        /// The ISO code is stored exactly as passed, with no trimming or case change in this
        /// method. A null argument becomes a null dictionary value, which Dictionary&lt;String,
        /// String&gt; accepts; a null key cannot occur because the keys are literals.
        /// </summary>
        public static FormattableResource GetCustomerImportErrorInvalidCountryIsoCode(string countryIsoCode)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.CustomerImportErrorInvalidCountryIsoCode), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "countryIsoCode", countryIsoCode },
            });
        }
        /// <summary>
        /// Uses the same placeholder name, countryIsoCode, as
        /// GetCustomerImportErrorInvalidCountryIsoCode, so moving a caller from one form to the
        /// other keeps the same name-value pair.
        /// </summary>
        public static FormattableString GetCustomerImportErrorInvalidCountryIsoCodeFormattableString(string countryIsoCode)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.CustomerImportErrorInvalidCountryIsoCode,
                new[] {
                    "countryIsoCode"
                },
                new[] {
                    countryIsoCode
                }
            );
        }
        /// <summary>
        /// type is a plain string, so any enum or document kind must be turned into text by the
        /// caller first; passing "T1" yields the single entry type → "T1".
        /// </summary>
        public static FormattableResource GetDeliveryCreateDocument(string type)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.DeliveryCreateDocument), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "type", type },
            });
        }
        /// <summary>
        /// Mirror of GetDeliveryCreateDocument: one name and one value, so both arrays have length
        /// one.
        /// </summary>
        public static FormattableString GetDeliveryCreateDocumentFormattableString(string type)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.DeliveryCreateDocument,
                new[] {
                    "type"
                },
                new[] {
                    type
                }
            );
        }
        /// <summary>
        /// The collection initializer calls Dictionary.Add once per entry, in the order type,
        /// error. A repeated literal key would throw ArgumentException on every call, so
        /// placeholder names within one method must stay distinct.
        /// </summary>
        public static FormattableResource GetDeliveryCreateDocumentError(string type, string error)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.DeliveryCreateDocumentError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "type", type },
                { "error", error },
            });
        }
        /// <summary>
        /// Lists type before error in both arrays, the same order as the dictionary in
        /// GetDeliveryCreateDocumentError; reordering one array without the other would pair each
        /// name with the wrong value.
        /// </summary>
        public static FormattableString GetDeliveryCreateDocumentErrorFormattableString(string type, string error)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.DeliveryCreateDocumentError,
                new[] {
                    "type",
                    "error"
                },
                new[] {
                    type,
                    error
                }
            );
        }
        /// <summary>
        /// For type "T1" and id "7" the dictionary holds type → "T1" and id → "7". The id arrives
        /// as text, so a numeric id has to be converted by the caller.
        /// </summary>
        public static FormattableResource GetDeliveryCreateMissingDocumentError(string type, string id)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.DeliveryCreateMissingDocumentError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "type", type },
                { "id", id },
            });
        }
        /// <summary>
        /// Keeps type at index 0 and id at index 1 in both arrays, matching
        /// GetDeliveryCreateMissingDocumentError entry for entry.
        /// </summary>
        public static FormattableString GetDeliveryCreateMissingDocumentErrorFormattableString(string type, string id)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.DeliveryCreateMissingDocumentError,
                new[] {
                    "type",
                    "id"
                },
                new[] {
                    type,
                    id
                }
            );
        }
        /// <summary>
        /// Has the same single reference placeholder as the customer, purchase, sale and supplier
        /// import messages but a different key, so only the method chosen decides which resource
        /// member is named.
        /// </summary>
        public static FormattableResource GetLocationImport(string reference)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.LocationImport), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "reference", reference },
            });
        }
        /// <summary>
        /// Reads LocationImport at call time and pairs "reference" with the one argument at index
        /// 0.
        /// </summary>
        public static FormattableString GetLocationImportFormattableString(string reference)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.LocationImport,
                new[] {
                    "reference"
                },
                new[] {
                    reference
                }
            );
        }
        /// <summary>
        /// Takes no arguments, so it uses the two-argument constructor and passes no placeholder
        /// dictionary at all.
        /// </summary>
        public static FormattableResource GetLocationImportLocationAlreadyExists()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.LocationImportLocationAlreadyExists), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Array.Empty returns a shared zero-length array, so calls with no placeholders allocate
        /// no new arrays, and the name and value counts stay equal at zero.
        /// </summary>
        public static FormattableString GetLocationImportLocationAlreadyExistsFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.LocationImportLocationAlreadyExists,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// The placeholder is again called "reference", here for a product, so the key rather than
        /// the placeholder name tells which entity the value refers to.
        /// </summary>
        public static FormattableResource GetLocationImportInventoryMissingProduct(string reference)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.LocationImportInventoryMissingProduct), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "reference", reference },
            });
        }
        /// <summary>
        /// Mirror of GetLocationImportInventoryMissingProduct, with the same one-element arrays.
        /// </summary>
        public static FormattableString GetLocationImportInventoryMissingProductFormattableString(string reference)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.LocationImportInventoryMissingProduct,
                new[] {
                    "reference"
                },
                new[] {
                    reference
                }
            );
        }
        /// <summary>
        /// Location and product references become separate entries, locationReference and
        /// productReference. Both parameters are plain strings, so the compiler cannot catch
        /// swapped arguments; swapping them files each value under the other name.
        /// </summary>
        public static FormattableResource GetLocationImportInventoryHasPendingTasks(string locationReference, string productReference)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.LocationImportInventoryHasPendingTasks), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "locationReference", locationReference },
                { "productReference", productReference},
            });
        }
        /// <summary>
        /// Index 0 is locationReference and index 1 is productReference in both arrays, the same
        /// order as the method's parameters.
        /// </summary>
        public static FormattableString GetLocationImportInventoryHasPendingTasksFormattableString(string locationReference, string productReference)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.LocationImportInventoryHasPendingTasks,
                new[] {
                    "locationReference",
                    "productReference"
                },
                new[] {
                    locationReference,
                    productReference
                }
            );
        }
        /// <summary>
        /// Marks the start of a whole location import run; with no placeholders, only the key and
        /// resource class name are stored.
        /// </summary>
        public static FormattableResource GetLocationImportAllStarted()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.LocationImportAllStarted), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Both arrays are empty, so the member's value is passed with nothing to insert.
        /// </summary>
        public static FormattableString GetLocationImportAllStartedFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.LocationImportAllStarted,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// End counterpart of GetLocationImportAllStarted. Nothing here requires a start message
        /// before a finish; each call stands alone.
        /// </summary>
        public static FormattableResource GetLocationImportAllFinished()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.LocationImportAllFinished), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// No arguments; both arrays are the shared empty instances.
        /// </summary>
        public static FormattableString GetLocationImportAllFinishedFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.LocationImportAllFinished,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Stores the failure text under "error" unchanged, whether it is an exception message or
        /// any other string; null is kept as a null value.
        /// </summary>
        public static FormattableResource GetLocationImportAllError(string error)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.LocationImportAllError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "error", error },
            });
        }
        /// <summary>
        /// Uses the same "error" name at index 0 as GetLocationImportAllError.
        /// </summary>
        public static FormattableString GetLocationImportAllErrorFormattableString(string error)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.LocationImportAllError,
                new[] {
                    "error"
                },
                new[] {
                    error
                }
            );
        }
        /// <summary>
        /// count is a string, so the caller chooses the number format; for example 250.ToString()
        /// gives {count: "250"}.
        /// </summary>
        public static FormattableResource GetLocationImportAllDetails(string count)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.LocationImportAllDetails), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "count", count },
            });
        }
        /// <summary>
        /// Pairs "count" with the given text; no numeric parsing or range check happens here.
        /// </summary>
        public static FormattableString GetLocationImportAllDetailsFormattableString(string count)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.LocationImportAllDetails,
                new[] {
                    "count"
                },
                new[] {
                    count
                }
            );
        }
        /// <summary>
        /// Keeps three identifiers side by side: reference "R1", code "C1" and barcode "B1" give
        /// three entries in that order. Any of them may be null or empty without failing here.
        /// </summary>
        public static FormattableResource GetProductImport(string reference, string code, string barcode)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ProductImport), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "reference", reference },
                { "code", code },
                { "barcode", barcode },
            });
        }
        /// <summary>
        /// Lists reference, code and barcode in the same order as the parameters and as the
        /// dictionary in GetProductImport.
        /// </summary>
        public static FormattableString GetProductImportFormattableString(string reference, string code, string barcode)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ProductImport,
                new[] {
                    "reference",
                    "code",
                    "barcode"
                },
                new[] {
                    reference,
                    code,
                    barcode
                }
            );
        }
        /// <summary>
        /// No placeholders, so the existing product is not named in this message; only the
        /// ProductImportProductExists key is recorded.
        /// </summary>
        public static FormattableResource GetProductImportProductExists()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ProductImportProductExists), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Passes empty arrays, so no name-value pairs go with the member's value.
        /// </summary>
        public static FormattableString GetProductImportProductExistsFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ProductImportProductExists,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Records only the duplicated code, not the product reference, so a message built from
        /// this key carries exactly one value.
        /// </summary>
        public static FormattableResource GetProductImportDuplicateCode(string code)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ProductImportDuplicateCode), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "code", code },
            });
        }
        /// <summary>
        /// One-element arrays holding "code" and its value.
        /// </summary>
        public static FormattableString GetProductImportDuplicateCodeFormattableString(string code)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ProductImportDuplicateCode,
                new[] {
                    "code"
                },
                new[] {
                    code
                }
            );
        }
        /// <summary>
        /// Wraps a failure text under "error", the placeholder name that most failure keys in this
        /// class share.
        /// </summary>
        public static FormattableResource GetProductImportError(string error)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ProductImportError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "error", error },
            });
        }
        /// <summary>
        /// Reads ProductImportError now and pairs it with the single "error" value.
        /// </summary>
        public static FormattableString GetProductImportErrorFormattableString(string error)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ProductImportError,
                new[] {
                    "error"
                },
                new[] {
                    error
                }
            );
        }
        /// <summary>
        /// Marks an insert and has no placeholders; the caller chooses between this and
        /// GetProductImportProductUpdate.
        /// </summary>
        public static FormattableResource GetProductImportProductInsert()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ProductImportProductInsert), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays; the member's value goes out with nothing to fill in.
        /// </summary>
        public static FormattableString GetProductImportProductInsertFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ProductImportProductInsert,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Update counterpart to GetProductImportProductInsert, likewise without placeholders.
        /// </summary>
        public static FormattableResource GetProductImportProductUpdate()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ProductImportProductUpdate), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Same empty-array pattern as the insert variant.
        /// </summary>
        public static FormattableString GetProductImportProductUpdateFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ProductImportProductUpdate,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// The weight, size and product measurement messages all use a placeholder named "symbol";
        /// only the key differs, so the method picked decides which unit kind the message refers
        /// to.
        /// </summary>
        public static FormattableResource GetProductImportInvalidWeightSymbol(string symbol)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ProductImportInvalidWeightSymbol), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "symbol", symbol },
            });
        }
        /// <summary>
        /// Single "symbol" pair at index 0.
        /// </summary>
        public static FormattableString GetProductImportInvalidWeightSymbolFormattableString(string symbol)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ProductImportInvalidWeightSymbol,
                new[] {
                    "symbol"
                },
                new[] {
                    symbol
                }
            );
        }
        /// <summary>
        /// Same "symbol" placeholder as the weight variant but the ProductImportInvalidSizeSymbol
        /// key.
        /// </summary>
        public static FormattableResource GetProductImportInvalidSizeSymbol(string symbol)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ProductImportInvalidSizeSymbol), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "symbol", symbol },
            });
        }
        /// <summary>
        /// Mirror of GetProductImportInvalidSizeSymbol with one-element arrays.
        /// </summary>
        public static FormattableString GetProductImportInvalidSizeSymbolFormattableString(string symbol)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ProductImportInvalidSizeSymbol,
                new[] {
                    "symbol"
                },
                new[] {
                    symbol
                }
            );
        }
        /// <summary>
        /// Third of the symbol messages; the value is stored unchanged, for example "xx" gives
        /// symbol → "xx".
        /// </summary>
        public static FormattableResource GetProductImportInvalidProductMeasurementSymbol(string symbol)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ProductImportInvalidProductMeasurementSymbol), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "symbol", symbol },
            });
        }
        /// <summary>
        /// One name and one value, read against ProductImportInvalidProductMeasurementSymbol.
        /// </summary>
        public static FormattableString GetProductImportInvalidProductMeasurementSymbolFormattableString(string symbol)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ProductImportInvalidProductMeasurementSymbol,
                new[] {
                    "symbol"
                },
                new[] {
                    symbol
                }
            );
        }
        /// <summary>
        /// Start marker for a stock items import run; no placeholders, so only the key is kept.
        /// </summary>
        public static FormattableResource GetStockItemsImportAllStarted()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.StockItemsImportAllStarted), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty names and values.
        /// </summary>
        public static FormattableString GetStockItemsImportAllStartedFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.StockItemsImportAllStarted,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Finish marker for the same run; it holds no data, so counts go through
        /// GetStockItemsImportAllDetails instead.
        /// </summary>
        public static FormattableResource GetStockItemsImportAllFinished()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.StockItemsImportAllFinished), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays, as for the start marker.
        /// </summary>
        public static FormattableString GetStockItemsImportAllFinishedFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.StockItemsImportAllFinished,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// The failure text of a stock items run is stored under "error".
        /// </summary>
        public static FormattableResource GetStockItemsImportAllError(string error)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.StockItemsImportAllError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "error", error },
            });
        }
        /// <summary>
        /// Single "error" pair for StockItemsImportAllError.
        /// </summary>
        public static FormattableString GetStockItemsImportAllErrorFormattableString(string error)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.StockItemsImportAllError,
                new[] {
                    "error"
                },
                new[] {
                    error
                }
            );
        }
        /// <summary>
        /// count arrives as text, and "0" is stored like any other value, so a run that imported
        /// nothing can still be reported.
        /// </summary>
        public static FormattableResource GetStockItemsImportAllDetails(string count)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.StockItemsImportAllDetails), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "count", count },
            });
        }
        /// <summary>
        /// Same "count" name at index 0 as GetStockItemsImportAllDetails.
        /// </summary>
        public static FormattableString GetStockItemsImportAllDetailsFormattableString(string count)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.StockItemsImportAllDetails,
                new[] {
                    "count"
                },
                new[] {
                    count
                }
            );
        }
        /// <summary>
        /// Single reference entry, the same shape as the other per-record import messages but keyed
        /// on PurchaseImport.
        /// </summary>
        public static FormattableResource GetPurchaseImport(string reference)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.PurchaseImport), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "reference", reference },
            });
        }
        /// <summary>
        /// Reads PurchaseImport at call time together with the "reference" pair.
        /// </summary>
        public static FormattableString GetPurchaseImportFormattableString(string reference)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.PurchaseImport,
                new[] {
                    "reference"
                },
                new[] {
                    reference
                }
            );
        }
        /// <summary>
        /// No placeholders, so this message does not name the purchase; GetPurchaseImport is the
        /// one that carries the reference.
        /// </summary>
        public static FormattableResource GetPurchaseImportPurchaseAlreadyExists()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.PurchaseImportPurchaseAlreadyExists), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetPurchaseImportPurchaseAlreadyExistsFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.PurchaseImportPurchaseAlreadyExists,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// The one value goes under the generic name "reference"; only the
        /// PurchaseImportInvalidWarehouse key says that it concerns a warehouse.
        /// </summary>
        public static FormattableResource GetPurchaseImportInvalidWarehouse(string reference)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.PurchaseImportInvalidWarehouse), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "reference", reference },
            });
        }
        /// <summary>
        /// Mirror of GetPurchaseImportInvalidWarehouse with one-element arrays.
        /// </summary>
        public static FormattableString GetPurchaseImportInvalidWarehouseFormattableString(string reference)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.PurchaseImportInvalidWarehouse,
                new[] {
                    "reference"
                },
                new[] {
                    reference
                }
            );
        }
        /// <summary>
        /// Again the generic "reference" name; the PurchaseImportMissingSupplier key alone marks
        /// the supplier case.
        /// </summary>
        public static FormattableResource GetPurchaseImportMissingSupplier(string reference)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.PurchaseImportMissingSupplier), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "reference", reference },
            });
        }
        /// <summary>
        /// Pairs "reference" with the argument for PurchaseImportMissingSupplier.
        /// </summary>
        public static FormattableString GetPurchaseImportMissingSupplierFormattableString(string reference)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.PurchaseImportMissingSupplier,
                new[] {
                    "reference"
                },
                new[] {
                    reference
                }
            );
        }
        /// <summary>
        /// Same placeholder name as the supplier variant, under the PurchaseImportMissingProduct
        /// key.
        /// </summary>
        public static FormattableResource GetPurchaseImportMissingProduct(string reference)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.PurchaseImportMissingProduct), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "reference", reference },
            });
        }
        /// <summary>
        /// One-element arrays for the missing product reference.
        /// </summary>
        public static FormattableString GetPurchaseImportMissingProductFormattableString(string reference)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.PurchaseImportMissingProduct,
                new[] {
                    "reference"
                },
                new[] {
                    reference
                }
            );
        }
        /// <summary>
        /// Start marker for a purchase import run; no values.
        /// </summary>
        public static FormattableResource GetPurchaseImportAllStarted()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.PurchaseImportAllStarted), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetPurchaseImportAllStartedFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.PurchaseImportAllStarted,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Finish marker; unlike the location and stock item runs, the purchase run has no details
        /// method with a count here.
        /// </summary>
        public static FormattableResource GetPurchaseImportAllFinished()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.PurchaseImportAllFinished), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetPurchaseImportAllFinishedFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.PurchaseImportAllFinished,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Run-level failure text under "error"; the per-purchase failure uses
        /// GetPurchaseImportError, a different key.
        /// </summary>
        public static FormattableResource GetPurchaseImportAllError(string error)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.PurchaseImportAllError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "error", error },
            });
        }
        /// <summary>
        /// Single "error" pair for PurchaseImportAllError.
        /// </summary>
        public static FormattableString GetPurchaseImportAllErrorFormattableString(string error)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.PurchaseImportAllError,
                new[] {
                    "error"
                },
                new[] {
                    error
                }
            );
        }
        /// <summary>
        /// Per-sale entry keyed on SaleImport; "S-1" gives reference → "S-1".
        /// </summary>
        public static FormattableResource GetSaleImport(string reference)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleImport), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "reference", reference },
            });
        }
        /// <summary>
        /// Reads SaleImport with the single "reference" pair.
        /// </summary>
        public static FormattableString GetSaleImportFormattableString(string reference)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleImport,
                new[] {
                    "reference"
                },
                new[] {
                    reference
                }
            );
        }
        /// <summary>
        /// Failure of one sale import; the text is stored as given under "error".
        /// </summary>
        public static FormattableResource GetSaleImportError(string error)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleImportError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "error", error },
            });
        }
        /// <summary>
        /// Mirror of GetSaleImportError.
        /// </summary>
        public static FormattableString GetSaleImportErrorFormattableString(string error)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleImportError,
                new[] {
                    "error"
                },
                new[] {
                    error
                }
            );
        }
        /// <summary>
        /// No placeholders; the existing sale is not named in this message.
        /// </summary>
        public static FormattableResource GetSaleImportSaleAlreadyExists()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleImportSaleAlreadyExists), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetSaleImportSaleAlreadyExistsFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleImportSaleAlreadyExists,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// The value goes under "reference", while the SaleImportInvalidWarehouse key identifies
        /// the warehouse case.
        /// </summary>
        public static FormattableResource GetSaleImportInvalidWarehouse(string reference)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleImportInvalidWarehouse), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "reference", reference },
            });
        }
        /// <summary>
        /// One-element arrays for SaleImportInvalidWarehouse.
        /// </summary>
        public static FormattableString GetSaleImportInvalidWarehouseFormattableString(string reference)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleImportInvalidWarehouse,
                new[] {
                    "reference"
                },
                new[] {
                    reference
                }
            );
        }
        /// <summary>
        /// Invoice customer case; shares the placeholder name "reference" with the shipping
        /// customer case.
        /// </summary>
        public static FormattableResource GetSaleImportMissingInvoiceCustomer(string reference)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleImportMissingInvoiceCustomer), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "reference", reference },
            });
        }
        /// <summary>
        /// Pairs "reference" with the argument for SaleImportMissingInvoiceCustomer.
        /// </summary>
        public static FormattableString GetSaleImportMissingInvoiceCustomerFormattableString(string reference)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleImportMissingInvoiceCustomer,
                new[] {
                    "reference"
                },
                new[] {
                    reference
                }
            );
        }
        /// <summary>
        /// Separate key from the invoice customer variant although the placeholder name is the
        /// same, so the two cases differ only in which method is called.
        /// </summary>
        public static FormattableResource GetSaleImportMissingShippingCustomer(string reference)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleImportMissingShippingCustomer), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "reference", reference },
            });
        }
        /// <summary>
        /// Mirror of GetSaleImportMissingShippingCustomer.
        /// </summary>
        public static FormattableString GetSaleImportMissingShippingCustomerFormattableString(string reference)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleImportMissingShippingCustomer,
                new[] {
                    "reference"
                },
                new[] {
                    reference
                }
            );
        }
        /// <summary>
        /// Carrier service type case; the value is stored under "reference", not under a name
        /// specific to carriers.
        /// </summary>
        public static FormattableResource GetSaleImportMissingCarrierServiceType(string reference)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleImportMissingCarrierServiceType), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "reference", reference },
            });
        }
        /// <summary>
        /// One-element arrays for SaleImportMissingCarrierServiceType.
        /// </summary>
        public static FormattableString GetSaleImportMissingCarrierServiceTypeFormattableString(string reference)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleImportMissingCarrierServiceType,
                new[] {
                    "reference"
                },
                new[] {
                    reference
                }
            );
        }
        /// <summary>
        /// Missing product on a sale, keyed apart from PurchaseImportMissingProduct, which has the
        /// same placeholder.
        /// </summary>
        public static FormattableResource GetSaleImportMissingProduct(string reference)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleImportMissingProduct), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "reference", reference },
            });
        }
        /// <summary>
        /// Reads SaleImportMissingProduct with the "reference" pair.
        /// </summary>
        public static FormattableString GetSaleImportMissingProductFormattableString(string reference)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleImportMissingProduct,
                new[] {
                    "reference"
                },
                new[] {
                    reference
                }
            );
        }
        /// <summary>
        /// Start marker for a sale import run.
        /// </summary>
        public static FormattableResource GetSaleImportAllStarted()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleImportAllStarted), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetSaleImportAllStartedFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleImportAllStarted,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Finish marker without a count; the counted variant is GetSaleImportAllFinishedDetails.
        /// </summary>
        public static FormattableResource GetSaleImportAllFinished()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleImportAllFinished), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetSaleImportAllFinishedFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleImportAllFinished,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// count is text chosen by the caller, for example "12" gives count → "12", stored under
        /// the SaleImportAllFinishedDetails key.
        /// </summary>
        public static FormattableResource GetSaleImportAllFinishedDetails(string count)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleImportAllFinishedDetails), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "count", count },
            });
        }
        /// <summary>
        /// Same "count" name at index 0.
        /// </summary>
        public static FormattableString GetSaleImportAllFinishedDetailsFormattableString(string count)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleImportAllFinishedDetails,
                new[] {
                    "count"
                },
                new[] {
                    count
                }
            );
        }
        /// <summary>
        /// Run-level failure for sales, kept apart from the per-sale GetSaleImportError.
        /// </summary>
        public static FormattableResource GetSaleImportAllError(string error)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleImportAllError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "error", error },
            });
        }
        /// <summary>
        /// Single "error" pair for SaleImportAllError.
        /// </summary>
        public static FormattableString GetSaleImportAllErrorFormattableString(string error)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleImportAllError,
                new[] {
                    "error"
                },
                new[] {
                    error
                }
            );
        }
        /// <summary>
        /// No placeholders; the sale is not named here, so a caller that needs it pairs this with a
        /// reference message.
        /// </summary>
        public static FormattableResource GetSaleImportSaleNotImported()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleImportSaleNotImported), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetSaleImportSaleNotImportedFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleImportSaleNotImported,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// state is passed as text, so a status value must be converted by the caller; "Packed"
        /// gives state → "Packed".
        /// </summary>
        public static FormattableResource GetSaleStateUpdate(string state)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleStateUpdate), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "state", state },
            });
        }
        /// <summary>
        /// Mirror of GetSaleStateUpdate.
        /// </summary>
        public static FormattableString GetSaleStateUpdateFormattableString(string state)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleStateUpdate,
                new[] {
                    "state"
                },
                new[] {
                    state
                }
            );
        }
        /// <summary>
        /// Uses the same "state" placeholder as GetSaleStateUpdate, and only the
        /// SaleStateUpdateExternalState key tells the two apart.
        /// </summary>
        public static FormattableResource GetSaleStateUpdateExternalState(string state)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleStateUpdateExternalState), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "state", state },
            });
        }
        /// <summary>
        /// One-element arrays for the external state.
        /// </summary>
        public static FormattableString GetSaleStateUpdateExternalStateFormattableString(string state)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleStateUpdateExternalState,
                new[] {
                    "state"
                },
                new[] {
                    state
                }
            );
        }
        /// <summary>
        /// Failure of a sale state update, stored under "error".
        /// </summary>
        public static FormattableResource GetSaleStateUpdateError(string error)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleStateUpdateError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "error", error },
            });
        }
        /// <summary>
        /// Single "error" pair for SaleStateUpdateError.
        /// </summary>
        public static FormattableString GetSaleStateUpdateErrorFormattableString(string error)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleStateUpdateError,
                new[] {
                    "error"
                },
                new[] {
                    error
                }
            );
        }
        /// <summary>
        /// A separate key for the failure around the note; its placeholder is still "error".
        /// </summary>
        public static FormattableResource GetSaleStateUpdateGetNoteError(string error)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleStateUpdateGetNoteError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "error", error },
            });
        }
        /// <summary>
        /// Mirror of GetSaleStateUpdateGetNoteError.
        /// </summary>
        public static FormattableString GetSaleStateUpdateGetNoteErrorFormattableString(string error)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleStateUpdateGetNoteError,
                new[] {
                    "error"
                },
                new[] {
                    error
                }
            );
        }
        /// <summary>
        /// Reads the plural StocktakeDocumentsCreate member, which is not the same as
        /// StocktakeDocumentCreate used by GetStocktakeDocumentCreate; the two methods cannot be
        /// swapped.
        /// </summary>
        public static FormattableResource GetStocktakeDocumentsCreate(string type)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.StocktakeDocumentsCreate), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "type", type },
            });
        }
        /// <summary>
        /// One-element arrays for StocktakeDocumentsCreate.
        /// </summary>
        public static FormattableString GetStocktakeDocumentsCreateFormattableString(string type)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.StocktakeDocumentsCreate,
                new[] {
                    "type"
                },
                new[] {
                    type
                }
            );
        }
        /// <summary>
        /// Adds type then error; for "T1" and "failed" the dictionary holds two entries in that
        /// order.
        /// </summary>
        public static FormattableResource GetStocktakeDocumentCreateError(string type, string error)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.StocktakeDocumentCreateError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "type", type },
                { "error", error },
            });
        }
        /// <summary>
        /// Keeps type at 0 and error at 1 in both arrays, matching GetStocktakeDocumentCreateError.
        /// </summary>
        public static FormattableString GetStocktakeDocumentCreateErrorFormattableString(string type, string error)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.StocktakeDocumentCreateError,
                new[] {
                    "type",
                    "error"
                },
                new[] {
                    type,
                    error
                }
            );
        }
        /// <summary>
        /// Per-supplier entry with a single "reference" value.
        /// </summary>
        public static FormattableResource GetSupplierImport(string reference)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SupplierImport), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "reference", reference },
            });
        }
        /// <summary>
        /// Reads SupplierImport with the "reference" pair.
        /// </summary>
        public static FormattableString GetSupplierImportFormattableString(string reference)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SupplierImport,
                new[] {
                    "reference"
                },
                new[] {
                    reference
                }
            );
        }
        /// <summary>
        /// No placeholders; the supplier is not named here.
        /// </summary>
        public static FormattableResource GetSupplierImportSupplierAlreadyExists()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SupplierImportSupplierAlreadyExists), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetSupplierImportSupplierAlreadyExistsFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SupplierImportSupplierAlreadyExists,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Unlike the other AllStarted markers, this one carries a value, the country code under
        /// "countryCode".
        /// </summary>
        public static FormattableResource GetCarrierImportAllStarted(string countryCode)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.CarrierImportAllStarted), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "countryCode", countryCode },
            });
        }
        /// <summary>
        /// One-element arrays with "countryCode".
        /// </summary>
        public static FormattableString GetCarrierImportAllStartedFormattableString(string countryCode)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.CarrierImportAllStarted,
                new[] {
                    "countryCode"
                },
                new[] {
                    countryCode
                }
            );
        }
        /// <summary>
        /// Finish marker without values; the country and the count go through
        /// GetCarrierImportAllDetails.
        /// </summary>
        public static FormattableResource GetCarrierImportAllFinished()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.CarrierImportAllFinished), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetCarrierImportAllFinishedFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.CarrierImportAllFinished,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Run-level failure text under "error".
        /// </summary>
        public static FormattableResource GetCarrierImportAllError(string error)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.CarrierImportAllError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "error", error },
            });
        }
        /// <summary>
        /// Single "error" pair for CarrierImportAllError.
        /// </summary>
        public static FormattableString GetCarrierImportAllErrorFormattableString(string error)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.CarrierImportAllError,
                new[] {
                    "error"
                },
                new[] {
                    error
                }
            );
        }
        /// <summary>
        /// Two values, count first, then countryCode; "15" and "DE" give count → "15" and
        /// countryCode → "DE".
        /// </summary>
        public static FormattableResource GetCarrierImportAllDetails(string count, string countryCode)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.CarrierImportAllDetails), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "count", count },
                { "countryCode", countryCode },
            });
        }
        /// <summary>
        /// Both arrays hold count at index 0 and countryCode at index 1, the parameter order.
        /// </summary>
        public static FormattableString GetCarrierImportAllDetailsFormattableString(string count, string countryCode)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.CarrierImportAllDetails,
                new[] {
                    "count",
                    "countryCode"
                },
                new[] {
                    count,
                    countryCode
                }
            );
        }
        /// <summary>
        /// The sale's reference is stored under "reference" for the parcel run of that sale.
        /// </summary>
        public static FormattableResource GetParcelImportAllForSale(string reference)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ParcelImportAllForSale), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "reference", reference },
            });
        }
        /// <summary>
        /// Mirror of GetParcelImportAllForSale.
        /// </summary>
        public static FormattableString GetParcelImportAllForSaleFormattableString(string reference)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ParcelImportAllForSale,
                new[] {
                    "reference"
                },
                new[] {
                    reference
                }
            );
        }
        /// <summary>
        /// The parcel number goes under "number", a name the waybill messages below share.
        /// </summary>
        public static FormattableResource GetParcelImportStarted(string number)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ParcelImportStarted), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "number", number },
            });
        }
        /// <summary>
        /// One-element arrays for ParcelImportStarted.
        /// </summary>
        public static FormattableString GetParcelImportStartedFormattableString(string number)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ParcelImportStarted,
                new[] {
                    "number"
                },
                new[] {
                    number
                }
            );
        }
        /// <summary>
        /// Same "number" placeholder as GetParcelImportStarted, under the ParcelImportParcelWaybill
        /// key.
        /// </summary>
        public static FormattableResource GetParcelImportParcelWaybill(string number)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ParcelImportParcelWaybill), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "number", number },
            });
        }
        /// <summary>
        /// Pairs "number" with the argument.
        /// </summary>
        public static FormattableString GetParcelImportParcelWaybillFormattableString(string number)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ParcelImportParcelWaybill,
                new[] {
                    "number"
                },
                new[] {
                    number
                }
            );
        }
        /// <summary>
        /// Missing waybill case; it still carries the number, so the message names the parcel
        /// concerned.
        /// </summary>
        public static FormattableResource GetParcelImportParcelWaybillMissing(string number)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ParcelImportParcelWaybillMissing), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "number", number },
            });
        }
        /// <summary>
        /// Mirror of GetParcelImportParcelWaybillMissing.
        /// </summary>
        public static FormattableString GetParcelImportParcelWaybillMissingFormattableString(string number)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ParcelImportParcelWaybillMissing,
                new[] {
                    "number"
                },
                new[] {
                    number
                }
            );
        }

        /// <summary>
        /// saleId is text, so a numeric or GUID id must be formatted by the caller before it is
        /// stored under "saleId".
        /// </summary>
        public static FormattableResource GetParcelRemovingOldParcelsAfterImportFinished(string saleId)
        {
            // Declared before the Started variant but independent of it; declaration order has no
            // effect on calls.
            return new FormattableResource(nameof(IntegrationLogDescription.ParcelRemovingOldParcelsAfterImportFinished), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "saleId", saleId },
            });
        }

        /// <summary>
        /// One-element arrays for ParcelRemovingOldParcelsAfterImportFinished.
        /// </summary>
        public static FormattableString GetParcelRemovingOldParcelsAfterImportFinishedFormattableString(string saleId)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ParcelRemovingOldParcelsAfterImportFinished,
                new[] {
                    "saleId"
                },
                new[] {
                    saleId
                }
            );
        }

        /// <summary>
        /// Same "saleId" placeholder as the Finished variant, so both ends of the removal step can
        /// be tied to one sale.
        /// </summary>
        public static FormattableResource GetParcelRemovingOldParcelsAfterImportStarted(string saleId)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ParcelRemovingOldParcelsAfterImportStarted), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "saleId", saleId },
            });
        }

        /// <summary>
        /// Mirror of GetParcelRemovingOldParcelsAfterImportStarted.
        /// </summary>
        public static FormattableString GetParcelRemovingOldParcelsAfterImportStartedFormattableString(string saleId)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ParcelRemovingOldParcelsAfterImportStarted,
                new[] {
                    "saleId"
                },
                new[] {
                    saleId
                }
            );
        }

        /// <summary>
        /// One entry per removed parcel, named "trackingNo" rather than "number" as in the parcel
        /// import messages.
        /// </summary>
        public static FormattableResource GetParcelRemovingOldParcel(string trackingNo)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ParcelRemovingOldParcel), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "trackingNo", trackingNo },
            });
        }

        /// <summary>
        /// Pairs "trackingNo" with the argument.
        /// </summary>
        public static FormattableString GetParcelRemovingOldParcelFormattableString(string trackingNo)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ParcelRemovingOldParcel,
                new[] {
                    "trackingNo"
                },
                new[] {
                    trackingNo
                }
            );
        }

        /// <summary>
        /// No placeholders; the product is not named, so a caller that needs it combines this with
        /// GetProductImport.
        /// </summary>
        public static FormattableResource GetProductImportProductInsertDisabled()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ProductImportProductInsertDisabled), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetProductImportProductInsertDisabledFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ProductImportProductInsertDisabled,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// type and documentNumber, in that order; "T1" and "D-5" give two entries.
        /// </summary>
        public static FormattableResource GetStocktakeDocumentCreated(string type, string documentNumber)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.StocktakeDocumentCreated), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "type", type },
                { "documentNumber", documentNumber },
            });
        }
        /// <summary>
        /// type at index 0 and documentNumber at index 1 in both arrays.
        /// </summary>
        public static FormattableString GetStocktakeDocumentCreatedFormattableString(string type, string documentNumber)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.StocktakeDocumentCreated,
                new[] {
                    "type",
                    "documentNumber"
                },
                new[] {
                    type,
                    documentNumber
                }
            );
        }
        /// <summary>
        /// Single type entry for the ConvertedProductDocumentCreate key.
        /// </summary>
        public static FormattableResource GetConvertedProductDocumentCreate(string type)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ConvertedProductDocumentCreate), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "type", type },
            });
        }
        /// <summary>
        /// Mirror of GetConvertedProductDocumentCreate.
        /// </summary>
        public static FormattableString GetConvertedProductDocumentCreateFormattableString(string type)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ConvertedProductDocumentCreate,
                new[] {
                    "type"
                },
                new[] {
                    type
                }
            );
        }
        /// <summary>
        /// Here type comes last, after fromProduct and toProduct, unlike most document messages
        /// where it comes first; callers must follow this parameter order.
        /// </summary>
        public static FormattableResource GetConvertedProductDocumentCreateProductInfo(string fromProduct, string toProduct, string type)
        {
            // Three Add calls in the order fromProduct, toProduct, type; the keys are distinct, so
            // none throws for a duplicate.
            return new FormattableResource(nameof(IntegrationLogDescription.ConvertedProductDocumentCreateProductInfo), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "fromProduct", fromProduct },
                { "toProduct", toProduct },
                { "type", type },
            });
        }
        /// <summary>
        /// Arrays keep fromProduct, toProduct, type at indexes 0, 1 and 2, the same order as the
        /// dictionary above.
        /// </summary>
        public static FormattableString GetConvertedProductDocumentCreateProductInfoFormattableString(string fromProduct, string toProduct, string type)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ConvertedProductDocumentCreateProductInfo,
                new[] {
                    "fromProduct",
                    "toProduct",
                    "type"
                },
                new[] {
                    fromProduct,
                    toProduct,
                    type
                }
            );
        }
        /// <summary>
        /// Same two placeholders as GetStocktakeDocumentCreated, under the
        /// ConvertedProductDocumentCreated key.
        /// </summary>
        public static FormattableResource GetConvertedProductDocumentCreated(string type, string documentNumber)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ConvertedProductDocumentCreated), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "type", type },
                { "documentNumber", documentNumber },
            });
        }
        /// <summary>
        /// type at 0, documentNumber at 1.
        /// </summary>
        public static FormattableString GetConvertedProductDocumentCreatedFormattableString(string type, string documentNumber)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ConvertedProductDocumentCreated,
                new[] {
                    "type",
                    "documentNumber"
                },
                new[] {
                    type,
                    documentNumber
                }
            );
        }
        /// <summary>
        /// type then error, stored as given.
        /// </summary>
        public static FormattableResource GetConvertedProductDocumentCreateError(string type, string error)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ConvertedProductDocumentCreateError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "type", type },
                { "error", error },
            });
        }
        /// <summary>
        /// Mirror of GetConvertedProductDocumentCreateError.
        /// </summary>
        public static FormattableString GetConvertedProductDocumentCreateErrorFormattableString(string type, string error)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ConvertedProductDocumentCreateError,
                new[] {
                    "type",
                    "error"
                },
                new[] {
                    type,
                    error
                }
            );
        }
        /// <summary>
        /// Single type entry for MovementBetweenWarehousesDocumentCreate.
        /// </summary>
        public static FormattableResource GetMovementBetweenWarehousesDocumentCreate(string type)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.MovementBetweenWarehousesDocumentCreate), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "type", type },
            });
        }
        /// <summary>
        /// One-element arrays.
        /// </summary>
        public static FormattableString GetMovementBetweenWarehousesDocumentCreateFormattableString(string type)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.MovementBetweenWarehousesDocumentCreate,
                new[] {
                    "type"
                },
                new[] {
                    type
                }
            );
        }
        /// <summary>
        /// Same type and documentNumber pair as the other Created messages, so one caller path can
        /// feed either key.
        /// </summary>
        public static FormattableResource GetMovementBetweenWarehousesDocumentCreated(string type, string documentNumber)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.MovementBetweenWarehousesDocumentCreated), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "type", type },
                { "documentNumber", documentNumber },
            });
        }
        /// <summary>
        /// type at index 0, documentNumber at index 1.
        /// </summary>
        public static FormattableString GetMovementBetweenWarehousesDocumentCreatedFormattableString(string type, string documentNumber)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.MovementBetweenWarehousesDocumentCreated,
                new[] {
                    "type",
                    "documentNumber"
                },
                new[] {
                    type,
                    documentNumber
                }
            );
        }
        /// <summary>
        /// type and error under the MovementBetweenWarehousesDocumentCreateError key.
        /// </summary>
        public static FormattableResource GetMovementBetweenWarehousesDocumentCreateError(string type, string error)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.MovementBetweenWarehousesDocumentCreateError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "type", type },
                { "error", error },
            });
        }
        /// <summary>
        /// Mirror of GetMovementBetweenWarehousesDocumentCreateError.
        /// </summary>
        public static FormattableString GetMovementBetweenWarehousesDocumentCreateErrorFormattableString(string type, string error)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.MovementBetweenWarehousesDocumentCreateError,
                new[] {
                    "type",
                    "error"
                },
                new[] {
                    type,
                    error
                }
            );
        }
        /// <summary>
        /// state as text under "state"; the caller converts any status value.
        /// </summary>
        public static FormattableResource GetDeliveryStatusChange(string state)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.DeliveryStatusChange), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "state", state },
            });
        }
        /// <summary>
        /// Single "state" pair for DeliveryStatusChange.
        /// </summary>
        public static FormattableString GetDeliveryStatusChangeFormattableString(string state)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.DeliveryStatusChange,
                new[] {
                    "state"
                },
                new[] {
                    state
                }
            );
        }
        /// <summary>
        /// Failure of a delivery status change under "error".
        /// </summary>
        public static FormattableResource GetDeliveryStatusChangeError(string error)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.DeliveryStatusChangeError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "error", error },
            });
        }
        /// <summary>
        /// Mirror of GetDeliveryStatusChangeError.
        /// </summary>
        public static FormattableString GetDeliveryStatusChangeErrorFormattableString(string error)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.DeliveryStatusChangeError,
                new[] {
                    "error"
                },
                new[] {
                    error
                }
            );
        }
        /// <summary>
        /// No placeholders; it marks the end of the status change step.
        /// </summary>
        public static FormattableResource GetDeliveryStatusChangeFinished()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.DeliveryStatusChangeFinished), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetDeliveryStatusChangeFinishedFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.DeliveryStatusChangeFinished,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Three ids in the order type, stockId, productId; "T1", "4" and "9" give three entries in
        /// that order.
        /// </summary>
        public static FormattableResource GetStocktakeDocumentCreatingEmptyStock(string type, string stockId, string productId)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.StocktakeDocumentCreatingEmptyStock), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "type", type },
                { "stockId", stockId },
                { "productId", productId },
            });
        }
        /// <summary>
        /// Arrays hold type, stockId, productId at indexes 0 to 2.
        /// </summary>
        public static FormattableString GetStocktakeDocumentCreatingEmptyStockFormattableString(string type, string stockId, string productId)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.StocktakeDocumentCreatingEmptyStock,
                new[] {
                    "type",
                    "stockId",
                    "productId"
                },
                new[] {
                    type,
                    stockId,
                    productId
                }
            );
        }
        /// <summary>
        /// Adds stockQuantity as a fourth value; the quantity is text, so decimal formatting is up
        /// to the caller.
        /// </summary>
        public static FormattableResource GetStocktakeDocumentCreatingNotEnoughStockInStock(string type, string stockId, string productId, string stockQuantity)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.StocktakeDocumentCreatingNotEnoughStockInStock), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "type", type },
                { "stockId", stockId },
                { "productId", productId },
                { "stockQuantity", stockQuantity },
            });
        }
        /// <summary>
        /// Four names and four values, in parameter order.
        /// </summary>
        public static FormattableString GetStocktakeDocumentCreatingNotEnoughStockInStockFormattableString(string type, string stockId, string productId, string stockQuantity)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.StocktakeDocumentCreatingNotEnoughStockInStock,
                new[] {
                    "type",
                    "stockId",
                    "productId",
                    "stockQuantity"
                },
                new[] {
                    type,
                    stockId,
                    productId,
                    stockQuantity
                }
            );
        }
        /// <summary>
        /// Has no stockId, unlike the NotEnoughStockInStock variant, and the quantity is named
        /// notStocktakenQuantity.
        /// </summary>
        public static FormattableResource GetStocktakeDocumentCreatingNotEnoughStockInErp(string type, string productId, string notStocktakenQuantity)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.StocktakeDocumentCreatingNotEnoughStockInErp), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "type", type },
                { "productId", productId },
                { "notStocktakenQuantity", notStocktakenQuantity },
            });
        }
        /// <summary>
        /// type, productId and notStocktakenQuantity at indexes 0 to 2.
        /// </summary>
        public static FormattableString GetStocktakeDocumentCreatingNotEnoughStockInErpFormattableString(string type, string productId, string notStocktakenQuantity)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.StocktakeDocumentCreatingNotEnoughStockInErp,
                new[] {
                    "type",
                    "productId",
                    "notStocktakenQuantity"
                },
                new[] {
                    type,
                    productId,
                    notStocktakenQuantity
                }
            );
        }
        /// <summary>
        /// Reads the singular StocktakeDocumentCreate member, as opposed to the plural member used
        /// by GetStocktakeDocumentsCreate.
        /// </summary>
        public static FormattableResource GetStocktakeDocumentCreate(string type)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.StocktakeDocumentCreate), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "type", type },
            });
        }
        /// <summary>
        /// One-element arrays for StocktakeDocumentCreate.
        /// </summary>
        public static FormattableString GetStocktakeDocumentCreateFormattableString(string type)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.StocktakeDocumentCreate,
                new[] {
                    "type"
                },
                new[] {
                    type
                }
            );
        }
        /// <summary>
        /// One message per document line: product, quantity, stockId; "P1", "3" and "4" give three
        /// entries.
        /// </summary>
        public static FormattableResource GetStocktakeDocumentCreatePosition(string product, string quantity, string stockId)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.StocktakeDocumentCreatePosition), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "product", product },
                { "quantity", quantity },
                { "stockId", stockId },
            });
        }
        /// <summary>
        /// Arrays follow the product, quantity, stockId order.
        /// </summary>
        public static FormattableString GetStocktakeDocumentCreatePositionFormattableString(string product, string quantity, string stockId)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.StocktakeDocumentCreatePosition,
                new[] {
                    "product",
                    "quantity",
                    "stockId"
                },
                new[] {
                    product,
                    quantity,
                    stockId
                }
            );
        }
        /// <summary>
        /// No placeholders, so no document type is named here.
        /// </summary>
        public static FormattableResource GetConvertedProductDocumentCreateNoDocumentsCreated()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ConvertedProductDocumentCreateNoDocumentsCreated), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetConvertedProductDocumentCreateNoDocumentsCreatedFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ConvertedProductDocumentCreateNoDocumentsCreated,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Stocktake counterpart of the converted product message above, also without placeholders.
        /// </summary>
        public static FormattableResource GetStocktakeDocumentCreateErrorNoDocumentsCreated()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.StocktakeDocumentCreateErrorNoDocumentsCreated), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetStocktakeDocumentCreateErrorNoDocumentsCreatedFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.StocktakeDocumentCreateErrorNoDocumentsCreated,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Same three placeholder names as the stocktake and warehouse movement position messages,
        /// but its own key.
        /// </summary>
        public static FormattableResource GetConvertedProductDocumentCreatePosition(string product, string quantity, string stockId)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ConvertedProductDocumentCreatePosition), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "product", product },
                { "quantity", quantity },
                { "stockId", stockId },
            });
        }
        /// <summary>
        /// product, quantity, stockId at indexes 0 to 2.
        /// </summary>
        public static FormattableString GetConvertedProductDocumentCreatePositionFormattableString(string product, string quantity, string stockId)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ConvertedProductDocumentCreatePosition,
                new[] {
                    "product",
                    "quantity",
                    "stockId"
                },
                new[] {
                    product,
                    quantity,
                    stockId
                }
            );
        }
        /// <summary>
        /// No placeholders; the key alone records that the run was stopped.
        /// </summary>
        public static FormattableResource GetStockItemsImportStoppedByUser()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.StockItemsImportStoppedByUser), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetStockItemsImportStoppedByUserFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.StockItemsImportStoppedByUser,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// No placeholders, so the product lacking a code is not named in this message.
        /// </summary>
        public static FormattableResource GetProductImportMissingProductCode()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ProductImportMissingProductCode), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetProductImportMissingProductCodeFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ProductImportMissingProductCode,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Same three names as the stocktake empty stock message, under the warehouse movement key.
        /// </summary>
        public static FormattableResource GetMovementBetweenWarehousesDocumentCreatingEmptyStock(string type, string stockId, string productId)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.MovementBetweenWarehousesDocumentCreatingEmptyStock), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "type", type },
                { "stockId", stockId },
                { "productId", productId },
            });
        }
        /// <summary>
        /// type, stockId, productId in order.
        /// </summary>
        public static FormattableString GetMovementBetweenWarehousesDocumentCreatingEmptyStockFormattableString(string type, string stockId, string productId)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.MovementBetweenWarehousesDocumentCreatingEmptyStock,
                new[] {
                    "type",
                    "stockId",
                    "productId"
                },
                new[] {
                    type,
                    stockId,
                    productId
                }
            );
        }
        /// <summary>
        /// Four values, ending with stockQuantity as caller-formatted text.
        /// </summary>
        public static FormattableResource GetMovementBetweenWarehousesDocumentCreatingNotEnoughStockInStock(string type, string stockId, string productId, string stockQuantity)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.MovementBetweenWarehousesDocumentCreatingNotEnoughStockInStock), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "type", type },
                { "stockId", stockId },
                { "productId", productId },
                { "stockQuantity", stockQuantity },
            });
        }
        /// <summary>
        /// Four-element arrays in parameter order.
        /// </summary>
        public static FormattableString GetMovementBetweenWarehousesDocumentCreatingNotEnoughStockInStockFormattableString(string type, string stockId, string productId, string stockQuantity)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.MovementBetweenWarehousesDocumentCreatingNotEnoughStockInStock,
                new[] {
                    "type",
                    "stockId",
                    "productId",
                    "stockQuantity"
                },
                new[] {
                    type,
                    stockId,
                    productId,
                    stockQuantity
                }
            );
        }
        /// <summary>
        /// Like the stocktake ERP variant but with the quantity named notMovedQuantity.
        /// </summary>
        public static FormattableResource GetMovementBetweenWarehousesDocumentNotCreatedEmptyStockInErp(string type, string productId, string notMovedQuantity)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.MovementBetweenWarehousesDocumentNotCreatedEmptyStockInErp), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "type", type },
                { "productId", productId },
                { "notMovedQuantity", notMovedQuantity },
            });
        }
        /// <summary>
        /// type, productId, notMovedQuantity at indexes 0 to 2.
        /// </summary>
        public static FormattableString GetMovementBetweenWarehousesDocumentNotCreatedEmptyStockInErpFormattableString(string type, string productId, string notMovedQuantity)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.MovementBetweenWarehousesDocumentNotCreatedEmptyStockInErp,
                new[] {
                    "type",
                    "productId",
                    "notMovedQuantity"
                },
                new[] {
                    type,
                    productId,
                    notMovedQuantity
                }
            );
        }
        /// <summary>
        /// A single productId entry; the id is converted to text by the caller.
        /// </summary>
        public static FormattableResource GetProductDoesNotHaveRequiredDataToImport(string productId)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ProductDoesNotHaveRequiredDataToImport), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "productId", productId },
            });
        }
        /// <summary>
        /// Mirror of GetProductDoesNotHaveRequiredDataToImport.
        /// </summary>
        public static FormattableString GetProductDoesNotHaveRequiredDataToImportFormattableString(string productId)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ProductDoesNotHaveRequiredDataToImport,
                new[] {
                    "productId"
                },
                new[] {
                    productId
                }
            );
        }
        /// <summary>
        /// No placeholders, so the warehouse concerned is not named; the member name is used
        /// exactly as spelled.
        /// </summary>
        public static FormattableResource GetDestinationWarehouseDoesNotHaveReferenceToErpWareouse()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.DestinationWarehouseDoesNotHaveReferenceToErpWareouse), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetDestinationWarehouseDoesNotHaveReferenceToErpWareouseFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.DestinationWarehouseDoesNotHaveReferenceToErpWareouse,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Source counterpart of the destination message, likewise without values.
        /// </summary>
        public static FormattableResource GetSourceWarehouseDoesNotHaveReferenceToErpWareouse()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SourceWarehouseDoesNotHaveReferenceToErpWareouse), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetSourceWarehouseDoesNotHaveReferenceToErpWareouseFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SourceWarehouseDoesNotHaveReferenceToErpWareouse,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// No placeholders; the success message names no state, while GetSaleStateUpdate carries
        /// one.
        /// </summary>
        public static FormattableResource GetSaleStateUpdateSuccess()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleStateUpdateSuccess), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetSaleStateUpdateSuccessFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleStateUpdateSuccess,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Per-purchase failure under "error", apart from the run-level GetPurchaseImportAllError.
        /// </summary>
        public static FormattableResource GetPurchaseImportError(string error)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.PurchaseImportError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "error", error },
            });
        }
        /// <summary>
        /// Single "error" pair.
        /// </summary>
        public static FormattableString GetPurchaseImportErrorFormattableString(string error)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.PurchaseImportError,
                new[] {
                    "error"
                },
                new[] {
                    error
                }
            );
        }
        /// <summary>
        /// Nine string parameters with several ids of the same type, so argument order is easy to
        /// get wrong; each is stored under the name of its parameter, and time is text the caller
        /// formats.
        /// </summary>
        public static FormattableResource GetExternalIntegrationProductConvertedErpComment(string fromProductReference, string fromProductId, string fromProductCode, string toProductReference, string toProductId, string toProductCode, string locationBarcode, string time, string userName)
        {
            // Nine Add calls in parameter order; all keys are distinct literals.
            return new FormattableResource(nameof(IntegrationLogDescription.ExternalIntegrationProductConvertedErpComment), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "fromProductReference", fromProductReference },
                { "fromProductId", fromProductId },
                { "fromProductCode", fromProductCode },
                { "toProductReference", toProductReference },
                { "toProductId", toProductId },
                { "toProductCode", toProductCode },
                { "locationBarcode", locationBarcode },
                { "time", time },
                { "userName", userName },
            });
        }
        /// <summary>
        /// Takes the same nine parameters in the same order as
        /// GetExternalIntegrationProductConvertedErpComment.
        /// </summary>
        public static FormattableString GetExternalIntegrationProductConvertedErpCommentFormattableString(string fromProductReference, string fromProductId, string fromProductCode, string toProductReference, string toProductId, string toProductCode, string locationBarcode, string time, string userName)
        {
            // Both arrays have nine elements, listed from fromProductReference to userName; an
            // element added to one must be added to the other at the same index.
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ExternalIntegrationProductConvertedErpComment,
                new[] {
                    "fromProductReference",
                    "fromProductId",
                    "fromProductCode",
                    "toProductReference",
                    "toProductId",
                    "toProductCode",
                    "locationBarcode",
                    "time",
                    "userName"
                },
                new[] {
                    fromProductReference,
                    fromProductId,
                    fromProductCode,
                    toProductReference,
                    toProductId,
                    toProductCode,
                    locationBarcode,
                    time,
                    userName
                }
            );
        }
        /// <summary>
        /// Two values, time and userName; time is a string, so the caller fixes its format.
        /// </summary>
        public static FormattableResource GetExternalIntegrationMMDocumentErpComment(string time, string userName)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ExternalIntegrationMMDocumentErpComment), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "time", time },
                { "userName", userName },
            });
        }
        /// <summary>
        /// time at index 0, userName at index 1.
        /// </summary>
        public static FormattableString GetExternalIntegrationMMDocumentErpCommentFormattableString(string time, string userName)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ExternalIntegrationMMDocumentErpComment,
                new[] {
                    "time",
                    "userName"
                },
                new[] {
                    time,
                    userName
                }
            );
        }
        /// <summary>
        /// products is a single string, so the caller must join several products into one text
        /// before the call.
        /// </summary>
        public static FormattableResource GetExternalIntegrationStocktakeProductErpComment(string stocktakeId, string products, string locationBarcode, string time, string userName)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ExternalIntegrationStocktakeProductErpComment), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "stocktakeId", stocktakeId },
                { "products", products },
                { "locationBarcode", locationBarcode },
                { "time", time },
                { "userName", userName },
            });
        }
        /// <summary>
        /// Five names and values in the order stocktakeId, products, locationBarcode, time,
        /// userName.
        /// </summary>
        public static FormattableString GetExternalIntegrationStocktakeProductErpCommentFormattableString(string stocktakeId, string products, string locationBarcode, string time, string userName)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ExternalIntegrationStocktakeProductErpComment,
                new[] {
                    "stocktakeId",
                    "products",
                    "locationBarcode",
                    "time",
                    "userName"
                },
                new[] {
                    stocktakeId,
                    products,
                    locationBarcode,
                    time,
                    userName
                }
            );
        }
        /// <summary>
        /// Position line for a warehouse movement document, with product, quantity and stockId.
        /// </summary>
        public static FormattableResource GetMovementBetweenWarehousesDocumentCreatePosition(string product, string quantity, string stockId)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.MovementBetweenWarehousesDocumentCreatePosition), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "product", product },
                { "quantity", quantity },
                { "stockId", stockId },
            });
        }
        /// <summary>
        /// Same order as the dictionary: product, quantity, stockId.
        /// </summary>
        public static FormattableString GetMovementBetweenWarehousesDocumentCreatePositionFormattableString(string product, string quantity, string stockId)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.MovementBetweenWarehousesDocumentCreatePosition,
                new[] {
                    "product",
                    "quantity",
                    "stockId"
                },
                new[] {
                    product,
                    quantity,
                    stockId
                }
            );
        }
        /// <summary>
        /// state as text under "state", like GetDeliveryStatusChange but keyed for purchases.
        /// </summary>
        public static FormattableResource GetPurchaseStatusChange(string state)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.PurchaseStatusChange), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "state", state },
            });
        }
        /// <summary>
        /// Single "state" pair.
        /// </summary>
        public static FormattableString GetPurchaseStatusChangeFormattableString(string state)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.PurchaseStatusChange,
                new[] {
                    "state"
                },
                new[] {
                    state
                }
            );
        }
        /// <summary>
        /// Purchase status change failure under "error".
        /// </summary>
        public static FormattableResource GetPurchaseStatusChangeError(string error)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.PurchaseStatusChangeError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "error", error },
            });
        }
        /// <summary>
        /// Mirror of GetPurchaseStatusChangeError.
        /// </summary>
        public static FormattableString GetPurchaseStatusChangeErrorFormattableString(string error)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.PurchaseStatusChangeError,
                new[] {
                    "error"
                },
                new[] {
                    error
                }
            );
        }
        /// <summary>
        /// No placeholders; marks the end of the purchase status step.
        /// </summary>
        public static FormattableResource GetPurchaseStatusChangeFinished()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.PurchaseStatusChangeFinished), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetPurchaseStatusChangeFinishedFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.PurchaseStatusChangeFinished,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Returns a FormattableResource, not a string, so it cannot be passed directly as the
        /// string type argument of the converted product methods; a caller has to resolve it first.
        /// </summary>
        public static FormattableResource GetConvertedProductDocumentsType()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ConvertedProductDocumentsType), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays; the member's value is used without insertions.
        /// </summary>
        public static FormattableString GetConvertedProductDocumentsTypeFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ConvertedProductDocumentsType,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// warehouseName is stored as given, for example "Main" gives warehouseName → "Main".
        /// </summary>
        public static FormattableResource GetConvertedProductMissingWarehousesConfiguration(string warehouseName)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ConvertedProductMissingWarehousesConfiguration), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "warehouseName", warehouseName },
            });
        }
        /// <summary>
        /// One-element arrays.
        /// </summary>
        public static FormattableString GetConvertedProductMissingWarehousesConfigurationFormattableString(string warehouseName)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ConvertedProductMissingWarehousesConfiguration,
                new[] {
                    "warehouseName"
                },
                new[] {
                    warehouseName
                }
            );
        }
        /// <summary>
        /// Same warehouseName placeholder as the converted product variant, under the stocktake
        /// key.
        /// </summary>
        public static FormattableResource GetStocktakeMissingWarehousesConfiguration(string warehouseName)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.StocktakeMissingWarehousesConfiguration), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "warehouseName", warehouseName },
            });
        }
        /// <summary>
        /// Mirror of GetStocktakeMissingWarehousesConfiguration.
        /// </summary>
        public static FormattableString GetStocktakeMissingWarehousesConfigurationFormattableString(string warehouseName)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.StocktakeMissingWarehousesConfiguration,
                new[] {
                    "warehouseName"
                },
                new[] {
                    warehouseName
                }
            );
        }
        /// <summary>
        /// No placeholders, so no waybill number is recorded here.
        /// </summary>
        public static FormattableResource GetParcelImportAddInternalWaybill()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ParcelImportAddInternalWaybill), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetParcelImportAddInternalWaybillFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ParcelImportAddInternalWaybill,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Only builds the message; the comparison of the warehouses happens in the caller, not
        /// here.
        /// </summary>
        public static FormattableResource GetSourceAndDestinationWarehousesCannotBeTheSame()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SourceAndDestinationWarehousesCannotBeTheSame), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetSourceAndDestinationWarehousesCannotBeTheSameFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SourceAndDestinationWarehousesCannotBeTheSame,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// The error text is stored unchanged under "error".
        /// </summary>
        public static FormattableResource GetProductMoveBetweenWarehousesDocumentPartiallyCreatedException(string error)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ProductMoveBetweenWarehousesDocumentPartiallyCreatedException), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "error", error },
            });
        }
        /// <summary>
        /// Single "error" pair.
        /// </summary>
        public static FormattableString GetProductMoveBetweenWarehousesDocumentPartiallyCreatedExceptionFormattableString(string error)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ProductMoveBetweenWarehousesDocumentPartiallyCreatedException,
                new[] {
                    "error"
                },
                new[] {
                    error
                }
            );
        }
        /// <summary>
        /// Sale source type case, with the value under the generic "reference" name.
        /// </summary>
        public static FormattableResource GetSaleImportMissingSaleSourceType(string reference)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleImportMissingSaleSourceType), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "reference", reference },
            });
        }
        /// <summary>
        /// Mirror of GetSaleImportMissingSaleSourceType.
        /// </summary>
        public static FormattableString GetSaleImportMissingSaleSourceTypeFormattableString(string reference)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleImportMissingSaleSourceType,
                new[] {
                    "reference"
                },
                new[] {
                    reference
                }
            );
        }
        /// <summary>
        /// Like GetConvertedProductDocumentsType, this returns a FormattableResource, so it is not
        /// a string that can go straight into a type argument.
        /// </summary>
        public static FormattableResource GetStocktakeDocumentTypeExpense()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.StocktakeDocumentTypeExpense), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetStocktakeDocumentTypeExpenseFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.StocktakeDocumentTypeExpense,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Income counterpart of GetStocktakeDocumentTypeExpense, also without placeholders.
        /// </summary>
        public static FormattableResource GetStocktakeDocumentTypeIncome()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.StocktakeDocumentTypeIncome), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetStocktakeDocumentTypeIncomeFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.StocktakeDocumentTypeIncome,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// code, barcode, quantityOrdered; quantityOrdered is text, so "2" gives quantityOrdered →
        /// "2" with no numeric check.
        /// </summary>
        public static FormattableResource GetSaleImportSaleProductImport(string code, string barcode, string quantityOrdered)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleImportSaleProductImport), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "code", code },
                { "barcode", barcode },
                { "quantityOrdered", quantityOrdered },
            });
        }
        /// <summary>
        /// The three names in parameter order.
        /// </summary>
        public static FormattableString GetSaleImportSaleProductImportFormattableString(string code, string barcode, string quantityOrdered)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleImportSaleProductImport,
                new[] {
                    "code",
                    "barcode",
                    "quantityOrdered"
                },
                new[] {
                    code,
                    barcode,
                    quantityOrdered
                }
            );
        }
        /// <summary>
        /// No placeholders; the updated sale is not named.
        /// </summary>
        public static FormattableResource GetSaleImportExistingSaleUpdated()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleImportExistingSaleUpdated), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetSaleImportExistingSaleUpdatedFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleImportExistingSaleUpdated,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Single type entry under MovementBetweenWarehousesDocumentNotCreated.
        /// </summary>
        public static FormattableResource GetMovementBetweenWarehousesDocumentNotCreated(string type)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.MovementBetweenWarehousesDocumentNotCreated), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "type", type },
            });
        }
        /// <summary>
        /// One-element arrays.
        /// </summary>
        public static FormattableString GetMovementBetweenWarehousesDocumentNotCreatedFormattableString(string type)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.MovementBetweenWarehousesDocumentNotCreated,
                new[] {
                    "type"
                },
                new[] {
                    type
                }
            );
        }
        /// <summary>
        /// No placeholders; only the IaIOperationQueued key is kept.
        /// </summary>
        public static FormattableResource GetIaIOperationQueued()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.IaIOperationQueued), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetIaIOperationQueuedFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.IaIOperationQueued,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Insert marker for a product set, without values.
        /// </summary>
        public static FormattableResource GetProductImportProductSetInsert()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ProductImportProductSetInsert), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetProductImportProductSetInsertFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ProductImportProductSetInsert,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Update marker for a product set, paired with the insert marker above.
        /// </summary>
        public static FormattableResource GetProductImportProductSetUpdate()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ProductImportProductSetUpdate), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetProductImportProductSetUpdateFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ProductImportProductSetUpdate,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Same reference, code and barcode names as GetProductImport, but keyed on
        /// ProductSetImport.
        /// </summary>
        public static FormattableResource GetProductSetImport(string reference, string code, string barcode)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ProductSetImport), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "reference", reference },
                { "code", code },
                { "barcode", barcode },
            });
        }
        /// <summary>
        /// The arrays follow reference, code, barcode.
        /// </summary>
        public static FormattableString GetProductSetImportFormattableString(string reference, string code, string barcode)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ProductSetImport,
                new[] {
                    "reference",
                    "code",
                    "barcode"
                },
                new[] {
                    reference,
                    code,
                    barcode
                }
            );
        }
        /// <summary>
        /// Product set failure under "error".
        /// </summary>
        public static FormattableResource GetProductSetImportError(string error)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ProductSetImportError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "error", error },
            });
        }
        /// <summary>
        /// Mirror of GetProductSetImportError.
        /// </summary>
        public static FormattableString GetProductSetImportErrorFormattableString(string error)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ProductSetImportError,
                new[] {
                    "error"
                },
                new[] {
                    error
                }
            );
        }
        /// <summary>
        /// No placeholders; the product set is not named.
        /// </summary>
        public static FormattableResource GetProductSetImportProductSetExists()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ProductSetImportProductSetExists), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetProductSetImportProductSetExistsFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ProductSetImportProductSetExists,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// No placeholders, parallel to GetProductImportProductInsertDisabled for sets.
        /// </summary>
        public static FormattableResource GetProductSetImportProductSetInsertDisabled()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ProductSetImportProductSetInsertDisabled), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetProductSetImportProductSetInsertDisabledFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ProductSetImportProductSetInsertDisabled,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Three identifiers of the product set not found; any of them may be empty, and each is
        /// stored as passed.
        /// </summary>
        public static FormattableResource GetDocumentImportProductSetNotFound(string reference, string code, string barcode)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.DocumentImportProductSetNotFound), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "reference", reference },
                { "code", code },
                { "barcode", barcode },
            });
        }
        /// <summary>
        /// reference, code, barcode at indexes 0 to 2.
        /// </summary>
        public static FormattableString GetDocumentImportProductSetNotFoundFormattableString(string reference, string code, string barcode)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.DocumentImportProductSetNotFound,
                new[] {
                    "reference",
                    "code",
                    "barcode"
                },
                new[] {
                    reference,
                    code,
                    barcode
                }
            );
        }
        /// <summary>
        /// Same three names as GetDocumentImportProductSetNotFound, but under the key for missing
        /// products of the set.
        /// </summary>
        public static FormattableResource GetDocumentImportProductSetProductsNotFound(string reference, string code, string barcode)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.DocumentImportProductSetProductsNotFound), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "reference", reference },
                { "code", code },
                { "barcode", barcode },
            });
        }
        /// <summary>
        /// Mirror arrays in the same order.
        /// </summary>
        public static FormattableString GetDocumentImportProductSetProductsNotFoundFormattableString(string reference, string code, string barcode)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.DocumentImportProductSetProductsNotFound,
                new[] {
                    "reference",
                    "code",
                    "barcode"
                },
                new[] {
                    reference,
                    code,
                    barcode
                }
            );
        }
        /// <summary>
        /// A single productSetId entry, named apart from productId.
        /// </summary>
        public static FormattableResource GetProductSetDoesNotHaveRequiredDataToImport(string productSetId)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ProductSetDoesNotHaveRequiredDataToImport), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "productSetId", productSetId },
            });
        }
        /// <summary>
        /// One-element arrays.
        /// </summary>
        public static FormattableString GetProductSetDoesNotHaveRequiredDataToImportFormattableString(string productSetId)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ProductSetDoesNotHaveRequiredDataToImport,
                new[] {
                    "productSetId"
                },
                new[] {
                    productSetId
                }
            );
        }
        /// <summary>
        /// stockId as text; "4" gives stockId → "4".
        /// </summary>
        public static FormattableResource GetDocumentImportStockNotFound(string stockId)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.DocumentImportStockNotFound), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "stockId", stockId },
            });
        }
        /// <summary>
        /// Mirror of GetDocumentImportStockNotFound.
        /// </summary>
        public static FormattableString GetDocumentImportStockNotFoundFormattableString(string stockId)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.DocumentImportStockNotFound,
                new[] {
                    "stockId"
                },
                new[] {
                    stockId
                }
            );
        }
        /// <summary>
        /// No placeholders; it opens the verified sale processing step.
        /// </summary>
        public static FormattableResource GetSaleVerifiedSaleProcessing()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleVerifiedSaleProcessing), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetSaleVerifiedSaleProcessingFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleVerifiedSaleProcessing,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Completion marker without values.
        /// </summary>
        public static FormattableResource GetSaleVerifiedSaleProcessingCompleted()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleVerifiedSaleProcessingCompleted), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetSaleVerifiedSaleProcessingCompletedFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleVerifiedSaleProcessingCompleted,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Carries no error text; when a cause is known, GetSaleVerifiedSaleProcessingError carries
        /// it.
        /// </summary>
        public static FormattableResource GetSaleVerifiedSaleProcessingFailed()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleVerifiedSaleProcessingFailed), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetSaleVerifiedSaleProcessingFailedFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleVerifiedSaleProcessingFailed,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Error text under "error" for the verified sale step.
        /// </summary>
        public static FormattableResource GetSaleVerifiedSaleProcessingError(string error)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleVerifiedSaleProcessingError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "error", error },
            });
        }
        /// <summary>
        /// Single "error" pair.
        /// </summary>
        public static FormattableString GetSaleVerifiedSaleProcessingErrorFormattableString(string error)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleVerifiedSaleProcessingError,
                new[] {
                    "error"
                },
                new[] {
                    error
                }
            );
        }
        /// <summary>
        /// The document number goes under "docNo", a different name from the documentNumber used by
        /// the Created messages above.
        /// </summary>
        public static FormattableResource GetDocumentConfirmedSuccessfully(string docNo)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.DocumentConfirmedSuccessfully), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "docNo", docNo },
            });
        }
        /// <summary>
        /// One-element arrays with "docNo".
        /// </summary>
        public static FormattableString GetDocumentConfirmedSuccessfullyFormattableString(string docNo)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.DocumentConfirmedSuccessfully,
                new[] {
                    "docNo"
                },
                new[] {
                    docNo
                }
            );
        }
        /// <summary>
        /// Also uses "docNo", so the confirmed and created messages take the same value.
        /// </summary>
        public static FormattableResource GetDocumentCreatedSuccessfully(string docNo)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.DocumentCreatedSuccessfully), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "docNo", docNo },
            });
        }
        /// <summary>
        /// Mirror of GetDocumentCreatedSuccessfully.
        /// </summary>
        public static FormattableString GetDocumentCreatedSuccessfullyFormattableString(string docNo)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.DocumentCreatedSuccessfully,
                new[] {
                    "docNo"
                },
                new[] {
                    docNo
                }
            );
        }
        /// <summary>
        /// The placeholder is "saleReferenceNumber", not the "reference" used by the sale import
        /// messages.
        /// </summary>
        public static FormattableResource GetSaleVerifiedReferenceNumberOfSaleBeingProcessed(string saleReferenceNumber)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleVerifiedReferenceNumberOfSaleBeingProcessed), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "saleReferenceNumber", saleReferenceNumber },
            });
        }
        /// <summary>
        /// One-element arrays.
        /// </summary>
        public static FormattableString GetSaleVerifiedReferenceNumberOfSaleBeingProcessedFormattableString(string saleReferenceNumber)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleVerifiedReferenceNumberOfSaleBeingProcessed,
                new[] {
                    "saleReferenceNumber"
                },
                new[] {
                    saleReferenceNumber
                }
            );
        }
        /// <summary>
        /// No placeholders; marks the sale update step.
        /// </summary>
        public static FormattableResource GetUpdateSaleProcessing()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.UpdateSaleProcessing), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetUpdateSaleProcessingFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.UpdateSaleProcessing,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Update failure under "error".
        /// </summary>
        public static FormattableResource GetUpdateSaleProcessingError(string error)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.UpdateSaleProcessingError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "error", error },
            });
        }
        /// <summary>
        /// Mirror of GetUpdateSaleProcessingError.
        /// </summary>
        public static FormattableString GetUpdateSaleProcessingErrorFormattableString(string error)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.UpdateSaleProcessingError,
                new[] {
                    "error"
                },
                new[] {
                    error
                }
            );
        }
        /// <summary>
        /// Uses "referenceNumber", which differs from both "reference" and "saleReferenceNumber";
        /// the names are not interchangeable.
        /// </summary>
        public static FormattableResource GetSaleImportNoProductsOnSale(string referenceNumber)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleImportNoProductsOnSale), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "referenceNumber", referenceNumber },
            });
        }
        /// <summary>
        /// One-element arrays.
        /// </summary>
        public static FormattableString GetSaleImportNoProductsOnSaleFormattableString(string referenceNumber)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleImportNoProductsOnSale,
                new[] {
                    "referenceNumber"
                },
                new[] {
                    referenceNumber
                }
            );
        }
        /// <summary>
        /// matchFields is one string, so several field names must be joined by the caller; code and
        /// barcode follow it in that order.
        /// </summary>
        public static FormattableResource GetProductImportMoreThanOneProductMatched(string matchFields, string code, string barcode)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ProductImportMoreThanOneProductMatched), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "matchFields", matchFields },
                { "code", code },
                { "barcode", barcode },
            });
        }
        /// <summary>
        /// matchFields, code, barcode at indexes 0 to 2.
        /// </summary>
        public static FormattableString GetProductImportMoreThanOneProductMatchedFormattableString(string matchFields, string code, string barcode)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ProductImportMoreThanOneProductMatched,
                new[] {
                    "matchFields",
                    "code",
                    "barcode"
                },
                new[] {
                    matchFields,
                    code,
                    barcode
                }
            );
        }
        /// <summary>
        /// reference then purchaseNumber, for example "R1" and "P-2".
        /// </summary>
        public static FormattableResource GetPurchasePZDocumentClosing(string reference, string purchaseNumber)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.PurchasePZDocumentClosing), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "reference", reference },
                { "purchaseNumber", purchaseNumber },
            });
        }
        /// <summary>
        /// Two-element arrays in parameter order.
        /// </summary>
        public static FormattableString GetPurchasePZDocumentClosingFormattableString(string reference, string purchaseNumber)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.PurchasePZDocumentClosing,
                new[] {
                    "reference",
                    "purchaseNumber"
                },
                new[] {
                    reference,
                    purchaseNumber
                }
            );
        }
        /// <summary>
        /// Keeps the error code and description as separate entries, unlike the single "error" of
        /// most failure messages.
        /// </summary>
        public static FormattableResource GetPurchasePZDocumentClosingError(string reference, string purchaseNumber, string errorCode, string errorDescription)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.PurchasePZDocumentClosingError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "reference", reference },
                { "purchaseNumber", purchaseNumber },
                { "errorCode", errorCode },
                { "errorDescription", errorDescription },
            });
        }
        /// <summary>
        /// Four names and values, from reference to errorDescription.
        /// </summary>
        public static FormattableString GetPurchasePZDocumentClosingErrorFormattableString(string reference, string purchaseNumber, string errorCode, string errorDescription)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.PurchasePZDocumentClosingError,
                new[] {
                    "reference",
                    "purchaseNumber",
                    "errorCode",
                    "errorDescription"
                },
                new[] {
                    reference,
                    purchaseNumber,
                    errorCode,
                    errorDescription
                }
            );
        }
        /// <summary>
        /// The placeholder is "errorMessage", not the "error" shared by most failure messages.
        /// </summary>
        public static FormattableResource GetParcelImportParcelError(string errorMessage)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ParcelImportParcelError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "errorMessage", errorMessage },
            });
        }
        /// <summary>
        /// One-element arrays with "errorMessage".
        /// </summary>
        public static FormattableString GetParcelImportParcelErrorFormattableString(string errorMessage)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ParcelImportParcelError,
                new[] {
                    "errorMessage"
                },
                new[] {
                    errorMessage
                }
            );
        }
        /// <summary>
        /// Generic failure under "error", with no context values beside it.
        /// </summary>
        public static FormattableResource GetExternalIntegrationError(string error)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ExternalIntegrationError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "error", error },
            });
        }
        /// <summary>
        /// Single "error" pair.
        /// </summary>
        public static FormattableString GetExternalIntegrationErrorFormattableString(string error)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ExternalIntegrationError,
                new[] {
                    "error"
                },
                new[] {
                    error
                }
            );
        }
        /// <summary>
        /// No placeholders; marks the parcel processing step of a sale.
        /// </summary>
        public static FormattableResource GetSaleProcessImportedParcels()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleProcessImportedParcels), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetSaleProcessImportedParcelsFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleProcessImportedParcels,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// Failure of that step under "error".
        /// </summary>
        public static FormattableResource GetSaleProcessImportedParcelsError(string error)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleProcessImportedParcelsError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "error", error },
            });
        }
        /// <summary>
        /// Mirror of GetSaleProcessImportedParcelsError.
        /// </summary>
        public static FormattableString GetSaleProcessImportedParcelsErrorFormattableString(string error)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleProcessImportedParcelsError,
                new[] {
                    "error"
                },
                new[] {
                    error
                }
            );
        }
        /// <summary>
        /// The currency text is stored as given, for example "XYZ" gives currency → "XYZ".
        /// </summary>
        public static FormattableResource GetSaleImportInvalidCurrency(string currency)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.SaleImportInvalidCurrency), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "currency", currency },
            });
        }
        /// <summary>
        /// One-element arrays.
        /// </summary>
        public static FormattableString GetSaleImportInvalidCurrencyFormattableString(string currency)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.SaleImportInvalidCurrency,
                new[] {
                    "currency"
                },
                new[] {
                    currency
                }
            );
        }
        /// <summary>
        /// type then productId, under the warehouse movement key.
        /// </summary>
        public static FormattableResource GetMovementBetweenWarehousesDocumentCreatingProductNotFoundInExternalSystem(string type, string productId)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.MovementBetweenWarehousesDocumentCreatingProductNotFoundInExternalSystem), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "type", type },
                { "productId", productId },
            });
        }
        /// <summary>
        /// Two-element arrays in parameter order.
        /// </summary>
        public static FormattableString GetMovementBetweenWarehousesDocumentCreatingProductNotFoundInExternalSystemFormattableString(string type, string productId)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.MovementBetweenWarehousesDocumentCreatingProductNotFoundInExternalSystem,
                new[] {
                    "type",
                    "productId"
                },
                new[] {
                    type,
                    productId
                }
            );
        }
        /// <summary>
        /// Same two names as the warehouse movement variant, under the stocktake key.
        /// </summary>
        public static FormattableResource GetStocktakeDocumentCreatingProductNotFoundInExternalSystem(string type, string productId)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.StocktakeDocumentCreatingProductNotFoundInExternalSystem), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "type", type },
                { "productId", productId },
            });
        }
        /// <summary>
        /// type at 0, productId at 1.
        /// </summary>
        public static FormattableString GetStocktakeDocumentCreatingProductNotFoundInExternalSystemFormattableString(string type, string productId)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.StocktakeDocumentCreatingProductNotFoundInExternalSystem,
                new[] {
                    "type",
                    "productId"
                },
                new[] {
                    type,
                    productId
                }
            );
        }
        /// <summary>
        /// A single carrierServiceType entry, stored as text.
        /// </summary>
        public static FormattableResource GetParcelCarrierServiceTypeWithoutPackages(string carrierServiceType)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ParcelCarrierServiceTypeWithoutPackages), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "carrierServiceType", carrierServiceType },
            });
        }
        /// <summary>
        /// Mirror of GetParcelCarrierServiceTypeWithoutPackages.
        /// </summary>
        public static FormattableString GetParcelCarrierServiceTypeWithoutPackagesFormattableString(string carrierServiceType)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ParcelCarrierServiceTypeWithoutPackages,
                new[] {
                    "carrierServiceType"
                },
                new[] {
                    carrierServiceType
                }
            );
        }
        /// <summary>
        /// received and expected are strings; "3" and "3" give two entries, and no comparison of
        /// the two happens here.
        /// </summary>
        public static FormattableResource GetParcelWaybillsProvidedByApiComplete(string received, string expected)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ParcelWaybillsProvidedByApiComplete), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "received", received },
                { "expected", expected },
            });
        }
        /// <summary>
        /// received at 0, expected at 1.
        /// </summary>
        public static FormattableString GetParcelWaybillsProvidedByApiCompleteFormattableString(string received, string expected)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ParcelWaybillsProvidedByApiComplete,
                new[] {
                    "received",
                    "expected"
                },
                new[] {
                    received,
                    expected
                }
            );
        }
        /// <summary>
        /// Four values, starting with maxWaitSeconds; "30", "2", "3" and "1" are stored under the
        /// four names in that order.
        /// </summary>
        public static FormattableResource GetParcelWaybillsProvidedByApiIncomplete(string maxWaitSeconds, string received, string expected, string internalWaybillsCount)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ParcelWaybillsProvidedByApiIncomplete), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "maxWaitSeconds", maxWaitSeconds },
                { "received", received },
                { "expected", expected },
                { "internalWaybillsCount", internalWaybillsCount },
            });
        }
        /// <summary>
        /// The four names follow the parameter order.
        /// </summary>
        public static FormattableString GetParcelWaybillsProvidedByApiIncompleteFormattableString(string maxWaitSeconds, string received, string expected, string internalWaybillsCount)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ParcelWaybillsProvidedByApiIncomplete,
                new[] {
                    "maxWaitSeconds",
                    "received",
                    "expected",
                    "internalWaybillsCount"
                },
                new[] {
                    maxWaitSeconds,
                    received,
                    expected,
                    internalWaybillsCount
                }
            );
        }
        /// <summary>
        /// Preparation failure under "error".
        /// </summary>
        public static FormattableResource GetParcelWaybillsProvidedByApiPreparationError(string error)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ParcelWaybillsProvidedByApiPreparationError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "error", error },
            });
        }
        /// <summary>
        /// Single "error" pair.
        /// </summary>
        public static FormattableString GetParcelWaybillsProvidedByApiPreparationErrorFormattableString(string error)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ParcelWaybillsProvidedByApiPreparationError,
                new[] {
                    "error"
                },
                new[] {
                    error
                }
            );
        }
        /// <summary>
        /// Print failure under "error", keyed apart from the preparation failure.
        /// </summary>
        public static FormattableResource GetParcelWaybillsProvidedByApiPrintError(string error)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ParcelWaybillsProvidedByApiPrintError), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "error", error },
            });
        }
        /// <summary>
        /// Mirror of GetParcelWaybillsProvidedByApiPrintError.
        /// </summary>
        public static FormattableString GetParcelWaybillsProvidedByApiPrintErrorFormattableString(string error)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ParcelWaybillsProvidedByApiPrintError,
                new[] {
                    "error"
                },
                new[] {
                    error
                }
            );
        }
        /// <summary>
        /// The placeholder is "saleNumber", not saleId or a reference.
        /// </summary>
        public static FormattableResource GetParcelWaybillsProvidedByApiPrintForSale(string saleNumber)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ParcelWaybillsProvidedByApiPrintForSale), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "saleNumber", saleNumber },
            });
        }
        /// <summary>
        /// One-element arrays.
        /// </summary>
        public static FormattableString GetParcelWaybillsProvidedByApiPrintForSaleFormattableString(string saleNumber)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ParcelWaybillsProvidedByApiPrintForSale,
                new[] {
                    "saleNumber"
                },
                new[] {
                    saleNumber
                }
            );
        }

        /// <summary>
        /// Same received and expected names as the Complete variant; only the key says that more
        /// arrived than expected.
        /// </summary>
        public static FormattableResource GetParcelWaybillsProvidedByApiMoreThanExpected(string received, string expected)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.ParcelWaybillsProvidedByApiMoreThanExpected), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "received", received },
                { "expected", expected },
            });
        }
        /// <summary>
        /// received at 0, expected at 1.
        /// </summary>
        public static FormattableString GetParcelWaybillsProvidedByApiMoreThanExpectedFormattableString(string received, string expected)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.ParcelWaybillsProvidedByApiMoreThanExpected,
                new[] {
                    "received",
                    "expected"
                },
                new[] {
                    received,
                    expected
                }
            );
        }
        /// <summary>
        /// No placeholders, so no error text is attached.
        /// </summary>
        public static FormattableResource GetUnknownBusinessError()
        {
            return new FormattableResource(nameof(IntegrationLogDescription.UnknownBusinessError), nameof(IntegrationLogDescription));
        }
        /// <summary>
        /// Empty arrays.
        /// </summary>
        public static FormattableString GetUnknownBusinessErrorFormattableString()
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.UnknownBusinessError,
                Array.Empty<string>(),
                Array.Empty<object>()
            );
        }
        /// <summary>
        /// The key "MissingProductIds" starts with a capital letter unlike the parameter, and the
        /// default Dictionary comparer is ordinal and case-sensitive, so any lookup must use that
        /// exact spelling; several ids must be joined into one string by the caller.
        /// </summary>
        public static FormattableResource GetEasyStorageProductLinesMergeMissingProducts(string missingProductIds)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.EasyStorageProductLinesMergeMissingProducts), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "MissingProductIds", missingProductIds },
            });
        }
        /// <summary>
        /// Uses the same capitalized "MissingProductIds" name as the resource form, so both forms
        /// carry an identical pair.
        /// </summary>
        public static FormattableString GetEasyStorageProductLinesMergeMissingProductsFormattableString(string missingProductIds)
        {
            return FormattableResourceStringFactory.Create(
                IntegrationLogDescription.EasyStorageProductLinesMergeMissingProducts,
                new[] {
                    "MissingProductIds"
                },
                new[] {
                    missingProductIds
                }
            );
        }
        public static FormattableResource GetInvalidRequestParameter(string errors)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.InvalidRequestParameter), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "Errors", errors },
            });
        }
        public static FormattableResource GetRequestMatchesMoreThanOneEntityToUpdate(string parameterName)
        {
            return new FormattableResource(nameof(IntegrationLogDescription.RequestMatchesMoreThanOneEntityToUpdate), nameof(IntegrationLogDescription), new Dictionary<String, String>
            {
                { "ParameterName", parameterName },
            });
        }
    }
}
