/*
 * Read-only settings that control, per product inventory, how the three attributes of
 * IHasInventoryAttributesBase are handled. Expiration date, manufacturing date and batch number
 * each have a Track flag and a Require flag. The two dates also have day thresholds for the urgent
 * and critical levels, and manufacturing date has an extra threshold for expiry. Every threshold
 * is a nullable number of days, so any level can be left undefined.
 */
namespace EasyStorage.Common.Infrastructure.Entities;

public interface IHasProductInventoryAttributeTrackingSettings
{
    /// <summary>
    /// Controls whether expiration date is tracked for this product inventory.
    /// </summary>
    bool TrackExpirationDate { get; }

    /// <summary>
    /// Controls whether expiration date is required during inbound flows.
    /// </summary>
    bool RequireExpirationDate { get; }

    /// <summary>
    /// Number of days before expiration considered "urgent".
    /// </summary>
    int? ExpirationDateUrgentPeriodDays { get; }

    /// <summary>
    /// Number of days before expiration considered "critical".
    /// </summary>
    int? ExpirationDateCriticalPeriodDays { get; }

    /// <summary>
    /// Controls whether manufacturing date is tracked for this product inventory.
    /// </summary>
    bool TrackManufacturingDate { get; }

    /// <summary>
    /// Controls whether manufacturing date is required during inbound flows.
    /// </summary>
    bool RequireManufacturingDate { get; }

    /// <summary>
    /// Number of days after manufacturing considered "urgent".
    /// </summary>
    int? ManufacturingDateUrgentPeriodDays { get; }

    /// <summary>
    /// Number of days after manufacturing considered "critical".
    /// </summary>
    int? ManufacturingDateCriticalPeriodDays { get; }

    /// <summary>
    /// Number of days after manufacturing considered expired.
    /// </summary>
    int? ManufacturingDateExpiredDays { get; }

    /// <summary>
    /// Controls whether batch number is tracked for this product inventory.
    /// </summary>
    bool TrackBatchNumber { get; }

    /// <summary>
    /// Controls whether batch number is required during inbound flows.
    /// </summary>
    bool RequireBatchNumber { get; }
}
