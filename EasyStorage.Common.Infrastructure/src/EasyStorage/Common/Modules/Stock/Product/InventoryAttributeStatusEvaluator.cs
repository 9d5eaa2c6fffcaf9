/*
 * Turns a product's expiration date, manufacturing date or text attribute into a status, comparing
 * whole days against a today value the caller supplies. When a date is absent, each date check
 * returns MissingRequired or None. Otherwise it tests the most severe status first, so the first
 * threshold that matches wins.
 */
using System;

namespace EasyStorage.Common.Modules.Stock.Product;

public static class InventoryAttributeStatusEvaluator
{
    public static InventoryAttributeStatus GetExpirationDateStatus(DateTime? expirationDate, bool isRequired, int? urgentPeriodDays, int? criticalPeriodDays, DateTime today)
    {
        if (!expirationDate.HasValue)
        {
            return isRequired ? InventoryAttributeStatus.MissingRequired : InventoryAttributeStatus.None;
        }

        var expirationDateValue = expirationDate.Value.Date;
        var todayValue = today.Date;

        // Only dates strictly before today count as expired. An expiration date of today is not
        // Expired.
        if (expirationDateValue < todayValue)
        {
            return InventoryAttributeStatus.Expired;
        }

        // Critical is tested before Urgent. With critical 3 and urgent 10, expiry in 3 days gives
        // Critical, in 7 days gives Urgent, and in 11 days gives None.
        if (criticalPeriodDays.HasValue && expirationDateValue <= todayValue.AddDays(criticalPeriodDays.Value))
        {
            return InventoryAttributeStatus.Critical;
        }

        if (urgentPeriodDays.HasValue && expirationDateValue <= todayValue.AddDays(urgentPeriodDays.Value))
        {
            return InventoryAttributeStatus.Urgent;
        }

        return InventoryAttributeStatus.None;
    }

    public static InventoryAttributeStatus GetManufacturingDateStatus(DateTime? manufacturingDate, bool isRequired, int? urgentPeriodDays, int? criticalPeriodDays, int? expiredDays, DateTime today)
    {
        if (!manufacturingDate.HasValue)
        {
            return isRequired ? InventoryAttributeStatus.MissingRequired : InventoryAttributeStatus.None;
        }

        var manufacturingDateValue = manufacturingDate.Value.Date;
        var todayValue = today.Date;

        // These thresholds count the product's age in days and are inclusive. With expired 30,
        // critical 20 and urgent 10, a date 25 days back gives Critical, and a date exactly 10
        // days back gives Urgent.
        if (expiredDays.HasValue && manufacturingDateValue <= todayValue.AddDays(-expiredDays.Value))
        {
            return InventoryAttributeStatus.Expired;
        }

        if (criticalPeriodDays.HasValue && manufacturingDateValue <= todayValue.AddDays(-criticalPeriodDays.Value))
        {
            return InventoryAttributeStatus.Critical;
        }

        if (urgentPeriodDays.HasValue && manufacturingDateValue <= todayValue.AddDays(-urgentPeriodDays.Value))
        {
            return InventoryAttributeStatus.Urgent;
        }

        return InventoryAttributeStatus.None;
    }

    public static InventoryAttributeStatus GetTextAttributeStatus(string value, bool isRequired)
    {
        // Only a required value that is null, empty or whitespace yields MissingRequired.
        if (!isRequired || !string.IsNullOrWhiteSpace(value))
        {
            return InventoryAttributeStatus.None;
        }

        return InventoryAttributeStatus.MissingRequired;
    }
}
