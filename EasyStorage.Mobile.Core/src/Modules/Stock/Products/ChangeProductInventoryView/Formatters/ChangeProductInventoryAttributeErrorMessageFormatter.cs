/*
 * Turns the key/value error data of an attribute-conflict response into one localized message for
 * the inventory-change screen. FormatAttributeConflictMessage picks one of three builders. If any
 * "new…" key is present, it compares existing and new values for each attribute. If there is no
 * new key but some "existing…" value is non-blank, it lists what the location already holds.
 * Otherwise it names the attributes whose existing entry is present but blank. Every text,
 * including attribute labels and the none placeholder, comes from the injected localization
 * service, and the generic cannot-store-different-attributes text is returned when no usable data
 * remains.
 */
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace EasyStorage.Mobile.Core.Modules.Stock.Products.ChangeProductInventoryView.Formatters
{
    public class ChangeProductInventoryAttributeErrorMessageFormatter
    {
        /// <summary>
        /// Resource keys for every piece of text. The format strings behind the cannot-add,
        /// product-on-target-location-without and location-already-has keys are passed to
        /// string.Format with a single argument, so they may reference only {0}; a {1} would throw
        /// FormatException.
        /// </summary>
        private const string ResourceKeyProductOnTargetLocationWithout = "change_product_inventory_product_on_target_location_without";
        private const string ResourceKeyCannotAddProductWith = "change_product_inventory_cannot_add_product_with";
        private const string ResourceKeyCannotStoreDifferentAttributes = "change_product_inventory_cannot_store_different_attributes";
        private const string ResourceKeyExistingAttributes = "change_product_inventory_existing_attributes";
        private const string ResourceKeyExpirationDate = "change_product_inventory_expiration_date";
        private const string ResourceKeyManufacturingDate = "change_product_inventory_manufacturing_date";
        private const string ResourceKeyBatchNumber = "change_product_inventory_batch_number";
        private const string ResourceKeyDeliveryNumber = "change_product_inventory_delivery_name";
        private const string ResourceKeyLocationAlreadyHasProductWith = "change_product_inventory_location_already_has_product_with";
        private const string ResourceKeyAttributeNone = "change_product_inventory_attribute_none";
        private readonly ILocalizationService _localizationService;

        public ChangeProductInventoryAttributeErrorMessageFormatter(ILocalizationService localizationService)
        {
            _localizationService = localizationService;
        }

        /// <summary>
        /// The order of checks decides the layout. One "new…" key sends the data to the comparison
        /// even when existing values are also present, and the existing-attributes path is reached
        /// only when no new key exists. Null or empty input goes to BuildDynamicMessage with an
        /// empty map, which yields the generic text.
        /// </summary>
        public string FormatAttributeConflictMessage(Dictionary<string, string>? errorDataDictionary)
        {
            if (errorDataDictionary == null || !errorDataDictionary.Any())
            {
                return BuildDynamicMessage(new Dictionary<string, bool>());
            }

            if (errorDataDictionary.ContainsKey("newExpirationDate") ||
                errorDataDictionary.ContainsKey("newManufacturingDate") ||
                errorDataDictionary.ContainsKey("newBatchNumber") ||
                errorDataDictionary.ContainsKey("newDeliveryNumber"))
            {
                return BuildMessageWithComparison(errorDataDictionary);
            }

            // Any key with the "existing" prefix counts here, including existingDeliveryNumber,
            // even though BuildMessageWithExistingAttributes prints delivery number only when the
            // other three are blank.
            if (errorDataDictionary.Any(kvp => kvp.Key.StartsWith("existing") &&
                                               !string.IsNullOrWhiteSpace(kvp.Value)))
            {
                return BuildMessageWithExistingAttributes(errorDataDictionary);
            }

            // Every existing value is blank or absent at this point; keys present with blank
            // values are reported as missing on the target location.
            var missingAttributes = GetMissingAttributesFromErrorData(errorDataDictionary);
            return BuildDynamicMessage(missingAttributes);
        }

        /// <summary>
        /// Each pair is normalized by GetValueOrEmpty, so a missing key, null and whitespace all
        /// compare as equal. Values are compared as raw strings, so two differently formatted texts
        /// for the same date count as a difference.
        /// </summary>
        private string BuildMessageWithComparison(Dictionary<string, string> errorDataDictionary)
        {
            var differences = new System.Collections.Generic.List<AttributeDifferenceInfo>();

            var existingExpirationDate = GetValueOrEmpty(errorDataDictionary, "existingExpirationDate");
            var newExpirationDate = GetValueOrEmpty(errorDataDictionary, "newExpirationDate");
            if (existingExpirationDate != newExpirationDate)
            {
                differences.Add(new AttributeDifferenceInfo
                {
                    LocalizationKey = ResourceKeyExpirationDate,
                    ExistingValue = existingExpirationDate,
                    NewValue = newExpirationDate
                });
            }

            var existingManufacturingDate = GetValueOrEmpty(errorDataDictionary, "existingManufacturingDate");
            var newManufacturingDate = GetValueOrEmpty(errorDataDictionary, "newManufacturingDate");
            if (existingManufacturingDate != newManufacturingDate)
            {
                differences.Add(new AttributeDifferenceInfo
                {
                    LocalizationKey = ResourceKeyManufacturingDate,
                    ExistingValue = existingManufacturingDate,
                    NewValue = newManufacturingDate
                });
            }

            var existingBatchNumber = GetValueOrEmpty(errorDataDictionary, "existingBatchNumber");
            var newBatchNumber = GetValueOrEmpty(errorDataDictionary, "newBatchNumber");
            if (existingBatchNumber != newBatchNumber)
            {
                differences.Add(new AttributeDifferenceInfo
                {
                    LocalizationKey = ResourceKeyBatchNumber,
                    ExistingValue = existingBatchNumber,
                    NewValue = newBatchNumber
                });
            }

            // Delivery number is considered only when expiration date, manufacturing date and
            // batch number all match; otherwise a differing delivery number is left out of the
            // message.
            var existingDeliveryNumber = GetValueOrEmpty(errorDataDictionary, "existingDeliveryNumber");
            var newDeliveryNumber = GetValueOrEmpty(errorDataDictionary, "newDeliveryNumber");
            if (!differences.Any() && existingDeliveryNumber != newDeliveryNumber)
            {
                differences.Add(new AttributeDifferenceInfo
                {
                    LocalizationKey = ResourceKeyDeliveryNumber,
                    ExistingValue = existingDeliveryNumber,
                    NewValue = newDeliveryNumber
                });
            }

            // All four pairs are equal, for example when the only new key is newDeliveryNumber
            // with a blank value; the generic text is used.
            if (!differences.Any())
            {
                return _localizationService.GetString(ResourceKeyCannotStoreDifferentAttributes);
            }

            return BuildSimpleMessageForDifferences(differences);
        }

        /// <summary>
        /// Uses one of two layouts. When no difference has an existing value, the location lacks
        /// those attributes entirely, and the method builds two sentences sharing one
        /// comma-separated list of lowercased labels. Otherwise it builds a desired list and an
        /// actual list, one "\n- label: value" line per difference.
        /// </summary>
        private string BuildSimpleMessageForDifferences(List<AttributeDifferenceInfo> differences)
        {
            var messageBuilder = new StringBuilder();

            var noneValue = _localizationService.GetString(ResourceKeyAttributeNone);

            // Example: an existing batch that is blank and a new batch "B7" give a single
            // difference with an empty ExistingValue. This branch then yields the cannot-add
            // sentence, a newline, and the product-on-target-location-without sentence, both
            // naming the lowercased batch label.
            if (differences.All(d => string.IsNullOrWhiteSpace(d.ExistingValue)))
            {
                var attributes = new List<string>();
                foreach (var diff in differences)
                {
                    var attrName = _localizationService.GetString(diff.LocalizationKey).ToLowerInvariant();
                    attributes.Add(attrName);
                }
                var attributesList = FormatAttributesList(attributes);

                messageBuilder.Append(string.Format(_localizationService.GetString(ResourceKeyCannotAddProductWith), attributesList));
                messageBuilder.Append("\n");
                messageBuilder.Append(string.Format(_localizationService.GetString(ResourceKeyProductOnTargetLocationWithout), attributesList));
            }
            else
            {
                var desiredParts = new StringBuilder();
                var actualParts = new StringBuilder();

                foreach (var difference in differences)
                {
                    var attrName = _localizationService.GetString(difference.LocalizationKey).ToLowerInvariant();
                    // A pair differs, so at most one side is blank; the blank side is shown as the
                    // localized none text.
                    var newValue = string.IsNullOrWhiteSpace(difference.NewValue) ? noneValue : difference.NewValue;
                    var existingValue = string.IsNullOrWhiteSpace(difference.ExistingValue) ? noneValue : difference.ExistingValue;

                    desiredParts.Append($"\n- {attrName}: {newValue}");
                    actualParts.Append($"\n- {attrName}: {existingValue}");
                }

                messageBuilder.Append(string.Format(_localizationService.GetString(ResourceKeyCannotAddProductWith), desiredParts.ToString()));
                messageBuilder.Append("\n");
                messageBuilder.Append(string.Format(_localizationService.GetString(ResourceKeyLocationAlreadyHasProductWith), actualParts.ToString()));
            }

            return messageBuilder.ToString();
        }

        /// <summary>
        /// Missing, null and whitespace-only values all become string.Empty, so callers can compare
        /// with != and test emptiness the same way.
        /// </summary>
        private string GetValueOrEmpty(Dictionary<string, string> dict, string key)
        {
            if (dict.TryGetValue(key, out var value) && !string.IsNullOrWhiteSpace(value))
            {
                return value;
            }
            return string.Empty;
        }

        /// <summary>
        /// One differing attribute: the resource key of its label plus the normalized existing and
        /// new values.
        /// </summary>
        private class AttributeDifferenceInfo
        {
            public string LocalizationKey { get; set; }
            public string ExistingValue { get; set; }
            public string NewValue { get; set; }
        }

        /// <summary>
        /// Builds the generic text, a blank line, the existing-attributes heading, then one
        /// "\nLabel: value" line per non-blank existing attribute, in the order manufacturing date,
        /// expiration date, batch number. Labels keep their localized casing here, unlike in the
        /// other builders.
        /// </summary>
        private string BuildMessageWithExistingAttributes(Dictionary<string, string> errorDataDictionary)
        {
            var messageBuilder = new StringBuilder();
            messageBuilder.Append(_localizationService.GetString(ResourceKeyCannotStoreDifferentAttributes));
            messageBuilder.Append("\n\n");
            messageBuilder.Append(_localizationService.GetString(ResourceKeyExistingAttributes));

            AppendAttributeIfExists(messageBuilder, errorDataDictionary, "existingManufacturingDate", ResourceKeyManufacturingDate);
            AppendAttributeIfExists(messageBuilder, errorDataDictionary, "existingExpirationDate", ResourceKeyExpirationDate);
            AppendAttributeIfExists(messageBuilder, errorDataDictionary, "existingBatchNumber", ResourceKeyBatchNumber);

            // The delivery number line is a last resort, added only when none of the other three
            // existing values is present.
            if (string.IsNullOrWhiteSpace(GetValueOrEmpty(errorDataDictionary, "existingManufacturingDate")) &&
                string.IsNullOrWhiteSpace(GetValueOrEmpty(errorDataDictionary, "existingExpirationDate")) &&
                string.IsNullOrWhiteSpace(GetValueOrEmpty(errorDataDictionary, "existingBatchNumber")))
            {
                AppendAttributeIfExists(messageBuilder, errorDataDictionary, "existingDeliveryNumber", ResourceKeyDeliveryNumber);
            }

            return messageBuilder.ToString();
        }

        /// <summary>
        /// A key counts as missing only when it is present with a null or whitespace value; an
        /// absent key is not reported, and delivery number is never reported. The indexer cannot
        /// throw because ContainsKey is checked first.
        /// </summary>
        private Dictionary<string, bool> GetMissingAttributesFromErrorData(Dictionary<string, string> errorDataDictionary)
        {
            var missingAttributes = new Dictionary<string, bool>();
            
            if (errorDataDictionary.ContainsKey("existingManufacturingDate") && 
                string.IsNullOrWhiteSpace(errorDataDictionary["existingManufacturingDate"]))
            {
                missingAttributes["manufacturingDate"] = true;
            }
            
            if (errorDataDictionary.ContainsKey("existingExpirationDate") && 
                string.IsNullOrWhiteSpace(errorDataDictionary["existingExpirationDate"]))
            {
                missingAttributes["expirationDate"] = true;
            }
            
            if (errorDataDictionary.ContainsKey("existingBatchNumber") && 
                string.IsNullOrWhiteSpace(errorDataDictionary["existingBatchNumber"]))
            {
                missingAttributes["batchNumber"] = true;
            }
            
            return missingAttributes;
        }
        
        /// <summary>
        /// Only the keys of the map are read, not the bool values. Labels are added in the fixed
        /// order manufacturing, expiration, batch whatever the map order. The result is the without
        /// sentence, then the cannot-add sentence, each followed by a period.
        /// </summary>
        private string BuildDynamicMessage(Dictionary<string, bool> missingAttributes)
        {
            if (!missingAttributes.Any())
            {
                return _localizationService.GetString(ResourceKeyCannotStoreDifferentAttributes);
            }
            
            var attributes = new List<string>();
            if (missingAttributes.ContainsKey("manufacturingDate"))
            {
                attributes.Add(_localizationService.GetString(ResourceKeyManufacturingDate).ToLowerInvariant());
            }
            if (missingAttributes.ContainsKey("expirationDate"))
            {
                attributes.Add(_localizationService.GetString(ResourceKeyExpirationDate).ToLowerInvariant());
            }
            if (missingAttributes.ContainsKey("batchNumber"))
            {
                attributes.Add(_localizationService.GetString(ResourceKeyBatchNumber).ToLowerInvariant());
            }
            
            var attributesList = FormatAttributesList(attributes);
            
            var productOnLocationWithout = string.Format(
                _localizationService.GetString(ResourceKeyProductOnTargetLocationWithout),
                attributesList);
            
                var cannotAddProductWith = string.Format(
                _localizationService.GetString(ResourceKeyCannotAddProductWith),
                attributesList);
            
            return $"{productOnLocationWithout}. {cannotAddProductWith}.";
        }
        
        /// <summary>
        /// Joins labels with ", ". For example, labels a, b, c give "a, b, c"; a single label is
        /// returned as is, and no labels give an empty string.
        /// </summary>
        private string FormatAttributesList(List<string> attributes)
        {
            if (attributes.Count == 0)
                return string.Empty;
            
            if (attributes.Count == 1)
                return attributes[0];
            
            if (attributes.Count == 2)
                return $"{attributes[0]}, {attributes[1]}";
            
            var allButLast = string.Join(", ", attributes.Take(attributes.Count - 1));
            var last = attributes.Last();
            return $"{allButLast}, {last}";
        }

        private void AppendAttributeIfExists(
            StringBuilder messageBuilder,
            Dictionary<string, string> errorData,
            string key,
            string localizationKey)
        {
            // Blank values are skipped so no empty label line is printed. Each line begins with a
            // newline so it follows the heading or the previous line.
            if (errorData.TryGetValue(key, out var value) && !string.IsNullOrWhiteSpace(value))
            {
                messageBuilder.Append("\n");
                messageBuilder.Append(_localizationService.GetString(localizationKey));
                messageBuilder.Append(": ");
                messageBuilder.Append(value);
            }
        }
    }
}
