/*
 * Turns the key/value data of an attribute conflict into a localized message for the delivery
 * process screen. FormatAttributeConflictMessage picks one of three shapes. If any "new…" key is
 * present, it compares the existing and new values for expiration date, manufacturing date, batch
 * number and delivery number. Otherwise, if any "existing…" key has a non-blank value, it lists
 * the stored values. Otherwise, it names the attributes whose "existing…" keys are present but
 * blank. All text comes from ILocalizationService resource keys, and attribute names are
 * lower-cased before they are placed into format strings.
 */
using EasyStorage.Mobile.Core.Infrastructure.Localization;

namespace EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.Formatters;

public class ProductAttributeErrorMessageFormatter
{
    private const string ResourceKeyProductOnTargetLocationWithout = "delivery_process_product_on_target_location_without";
    private const string ResourceKeyCannotAddProductWith = "delivery_process_cannot_add_product_with";
    private const string ResourceKeyCannotStoreDifferentAttributes = "delivery_process_cannot_store_different_attributes";
    private const string ResourceKeyExistingAttributes = "delivery_process_existing_attributes";
    private const string ResourceKeyExpirationDate = "delivery_process_expiration_date";
    private const string ResourceKeyManufacturingDate = "delivery_process_manufacturing_date";
    private const string ResourceKeyBatchNumber = "delivery_process_batch_number";
    private const string ResourceKeyDeliveryNumber = "delivery_process_delivery_number";
    private const string ResourceKeyLocationAlreadyHasProductWith = "delivery_process_location_already_has_product_with";
    private const string ResourceKeyAttributeNone = "delivery_process_attribute_none";

    private readonly ILocalizationService _localizationService;

    public ProductAttributeErrorMessageFormatter(ILocalizationService localizationService)
    {
        _localizationService = localizationService;
    }

    public string FormatAttributeConflictMessage(Dictionary<string, string> errorDataDictionary)
    {
        // Null or empty data leads to an empty missing set, which BuildDynamicMessage turns into
        // the generic cannot-store-different-attributes text.
        if (errorDataDictionary == null || !errorDataDictionary.Any())
        {
            var emptyMissingAttributes = new Dictionary<string, bool>();
            return BuildDynamicMessage(emptyMissingAttributes);
        }

        if (errorDataDictionary.ContainsKey("newExpirationDate") ||
            errorDataDictionary.ContainsKey("newManufacturingDate") ||
            errorDataDictionary.ContainsKey("newBatchNumber") ||
            errorDataDictionary.ContainsKey("newDeliveryNumber"))
        {
            return BuildMessageWithComparison(errorDataDictionary);
        }

        // Any key starting with "existing" counts, existingDeliveryNumber included, but only when
        // its value is not blank.
        var hasExistingAttributes = errorDataDictionary.Any(kvp =>
            kvp.Key.StartsWith("existing") && !string.IsNullOrWhiteSpace(kvp.Value));

        if (hasExistingAttributes)
        {
            return BuildMessageWithExistingAttributes(errorDataDictionary);
        }

        var missingAttributes = GetMissingAttributesFromErrorData(errorDataDictionary);
        return BuildDynamicMessage(missingAttributes);
    }

    /// <summary>
    /// GetValueOrEmpty turns both a missing key and a blank value into "", so an absent key on one
    /// side and whitespace on the other is not a difference. Otherwise this is exact string
    /// equality, so "A1" and "a1" differ. Differences are collected in the fixed order expiration
    /// date, manufacturing date, batch number, delivery number.
    /// </summary>
    private string BuildMessageWithComparison(Dictionary<string, string> errorDataDictionary)
    {
        var differences = new List<AttributeDifferenceInfo>();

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

        var existingDeliveryNumber = GetValueOrEmpty(errorDataDictionary, "existingDeliveryNumber");
        var newDeliveryNumber = GetValueOrEmpty(errorDataDictionary, "newDeliveryNumber");
        if (existingDeliveryNumber != newDeliveryNumber)
        {
            differences.Add(new AttributeDifferenceInfo
            {
                LocalizationKey = ResourceKeyDeliveryNumber,
                ExistingValue = existingDeliveryNumber,
                NewValue = newDeliveryNumber
            });
        }

        // Can be reached when a "new…" key is present but every pair matches, for example when
        // both batch numbers are "B1".
        if (!differences.Any()) return _localizationService.GetString(ResourceKeyCannotStoreDifferentAttributes);

        return BuildSimpleMessageForDifferences(differences);
    }

    private string BuildSimpleMessageForDifferences(List<AttributeDifferenceInfo> differences)
    {
        var messageBuilder = new System.Text.StringBuilder();

        var NoneLabel = _localizationService.GetString(ResourceKeyAttributeNone);

        // This layout is used when every differing attribute is blank on the stored product. The
        // first line names the new attributes, with their values in parentheses, and the second
        // line names the attributes the stored product lacks. For example, a single difference
        // with new batch "B7" gives "<name> (B7)" for the first line and "<name>" for the second.
        if (differences.All(d => string.IsNullOrWhiteSpace(d.ExistingValue)))
        {
            var existingTargetAttributesList = new List<string>();
            var existingStoredAttributesList = new List<string>();

            foreach (var diff in differences)
            {
                var attributeName = _localizationService.GetString(diff.LocalizationKey).ToLowerInvariant();

                if (!string.IsNullOrWhiteSpace(diff.NewValue))
                {
                    existingTargetAttributesList.Add($"{attributeName} ({diff.NewValue})");
                }
                else
                {
                    existingTargetAttributesList.Add(attributeName);
                }
                
                existingStoredAttributesList.Add(attributeName);
            }

            var existingFormattedTargetAttributes = FormatAttributesList(existingTargetAttributesList);
            var existingFormattedStoredAttributes = FormatAttributesList(existingStoredAttributesList);

            messageBuilder.Append(string.Format(_localizationService.GetString(ResourceKeyCannotAddProductWith), existingFormattedTargetAttributes));
            messageBuilder.Append("\n");
            messageBuilder.Append(string.Format(_localizationService.GetString(ResourceKeyProductOnTargetLocationWithout), existingFormattedStoredAttributes));

            return messageBuilder.ToString();
        }

        var normalTargetAttributes = new System.Text.StringBuilder();
        var normalStoredAttributes = new System.Text.StringBuilder();

        foreach (var diff in differences)
        {
            var attributeName = _localizationService.GetString(diff.LocalizationKey).ToLowerInvariant();

            var displayTargetValue = string.IsNullOrWhiteSpace(diff.NewValue) ? NoneLabel : diff.NewValue;
            normalTargetAttributes.Append($"\n- {attributeName}: {displayTargetValue}");

            var displayStoredValue = string.IsNullOrWhiteSpace(diff.ExistingValue) ? NoneLabel : diff.ExistingValue;
            normalStoredAttributes.Append($"\n- {attributeName}: {displayStoredValue}");
        }

        messageBuilder.Append(string.Format(_localizationService.GetString(ResourceKeyCannotAddProductWith), normalTargetAttributes.ToString()));
        messageBuilder.Append("\n");
        messageBuilder.Append(string.Format(_localizationService.GetString(ResourceKeyLocationAlreadyHasProductWith), normalStoredAttributes.ToString()));

        return messageBuilder.ToString();
    }

    private string GetValueOrEmpty(Dictionary<string, string> dict, string key)
    {
        // A whitespace-only value is treated like a missing key. Callers can therefore compare
        // results and test them with IsNullOrWhiteSpace without any null checks.
        return dict.TryGetValue(key, out var value) && !string.IsNullOrWhiteSpace(value) ? value : string.Empty;
    }

    /// <summary>
    /// Lists the stored values under a header, in the order manufacturing date, expiration date,
    /// batch number. The delivery number appears only when none of those three has a value.
    /// </summary>
    private string BuildMessageWithExistingAttributes(Dictionary<string, string> errorDataDictionary)
    {
        var messageBuilder = new System.Text.StringBuilder();

        messageBuilder.Append(_localizationService.GetString(ResourceKeyCannotStoreDifferentAttributes));
        messageBuilder.Append("\n\n");
        messageBuilder.Append(_localizationService.GetString(ResourceKeyExistingAttributes));

        AppendAttributeIfExists(messageBuilder, errorDataDictionary, "existingManufacturingDate", ResourceKeyManufacturingDate);
        AppendAttributeIfExists(messageBuilder, errorDataDictionary, "existingExpirationDate", ResourceKeyExpirationDate);
        AppendAttributeIfExists(messageBuilder, errorDataDictionary, "existingBatchNumber", ResourceKeyBatchNumber);

        if (string.IsNullOrWhiteSpace(GetValueOrEmpty(errorDataDictionary, "existingManufacturingDate")) &&
            string.IsNullOrWhiteSpace(GetValueOrEmpty(errorDataDictionary, "existingExpirationDate")) &&
            string.IsNullOrWhiteSpace(GetValueOrEmpty(errorDataDictionary, "existingBatchNumber")))
        {
            AppendAttributeIfExists(messageBuilder, errorDataDictionary, "existingDeliveryNumber", ResourceKeyDeliveryNumber);
        }

        return messageBuilder.ToString();
    }

    /// <summary>
    /// Only keys that are present with a blank value count as missing; absent keys are not
    /// reported. The delivery number is never included.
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
    /// Puts the same joined name list into both sentences and ends each with a period. For example,
    /// missing manufacturing and batch give "&lt;without: m, b&gt;. &lt;cannot add: m, b&gt;."
    /// Names follow the fixed order manufacturing, expiration, batch.
    /// </summary>
    private string BuildDynamicMessage(Dictionary<string, bool> missingAttributes)
    {
        if (!missingAttributes.Any())
        {
            return _localizationService.GetString(ResourceKeyCannotStoreDifferentAttributes);
        }

        var missingAttributesList = new List<string>();
        if (missingAttributes.ContainsKey("manufacturingDate"))
        {
            missingAttributesList.Add(_localizationService.GetString(ResourceKeyManufacturingDate).ToLowerInvariant());
        }
        if (missingAttributes.ContainsKey("expirationDate"))
        {
            missingAttributesList.Add(_localizationService.GetString(ResourceKeyExpirationDate).ToLowerInvariant());
        }
        if (missingAttributes.ContainsKey("batchNumber"))
        {
            missingAttributesList.Add(_localizationService.GetString(ResourceKeyBatchNumber).ToLowerInvariant());
        }

        var formattedAttributes = FormatAttributesList(missingAttributesList);
        var productOnTargetLocationWithout = string.Format(_localizationService.GetString(ResourceKeyProductOnTargetLocationWithout), formattedAttributes);
        var cannotAddProductWith = string.Format(_localizationService.GetString(ResourceKeyCannotAddProductWith), formattedAttributes);

        return $"{productOnTargetLocationWithout}. {cannotAddProductWith}.";
    }

    /// <summary>
    /// Joins with ", " and adds no final conjunction. [a] gives "a", [a, b] gives "a, b", [a, b, c]
    /// gives "a, b, c", and an empty list gives "".
    /// </summary>
    private string FormatAttributesList(List<string> attributes)
    {
        if (attributes.Count == 0)
        {
            return string.Empty;
        }

        if (attributes.Count == 1)
        {
            return attributes[0];
        }

        if (attributes.Count == 2)
        {
            return attributes[0] + ", " + attributes[1];
        }

        return string.Join(", ", attributes.Take(attributes.Count - 1)) + ", " + attributes.Last();
    }

    /// <summary>
    /// Describes one attribute whose stored and new values differ. The values are filled from
    /// GetValueOrEmpty, so they are "" rather than null when absent.
    /// </summary>
    private class AttributeDifferenceInfo
    {
        public string LocalizationKey { get; set; } = null!;
        public string ExistingValue { get; set; } = null!;
        public string NewValue { get; set; } = null!;
    }

    /// <summary>
    /// Adds a "\nLabel: value" line only when the key holds a non-blank value. The label keeps the
    /// resource's own casing, unlike the lower-cased names used in the other messages.
    /// </summary>
    private void AppendAttributeIfExists(System.Text.StringBuilder messageBuilder, Dictionary<string, string> errorData, string key, string localizationKey)
    {
        if (errorData.TryGetValue(key, out var value) && !string.IsNullOrWhiteSpace(value))
        {
            messageBuilder.Append("\n");
            messageBuilder.Append(_localizationService.GetString(localizationKey));
            messageBuilder.Append(": ");
            messageBuilder.Append(value);
        }
    }
}
