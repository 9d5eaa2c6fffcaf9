/*
 * Error for a location conflict: one product arriving with attributes that differ from the stock
 * already stored there. The New properties hold the incoming expiration, manufacturing, batch and
 * delivery values, and the Existing ones hold those already on the location. GetAllAttributes
 * flattens all eight for callers that need them as one array.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class CannotStoreSameProductWithDifferentAttributesOnSameLocationException : BusinessException
{
    public override string ErrorCode => "cannot_store_same_product_with_different_attributes_on_same_location";

    public DateTime? NewExpirationDate { get; set; }
    public DateTime? NewManufacturingDate { get; set; }
    public string? NewBatchNumber { get; set; }
    public string? NewDeliveryNumber { get; set; }
    /// <summary>
    /// The Existing group lists manufacturing before expiration, the reverse of the New group, and
    /// that order carries into the constructor and GetAllAttributes.
    /// </summary>
    public DateTime? ExistingManufacturingDate { get; set; }
    public DateTime? ExistingExpirationDate { get; set; }
    public string? ExistingBatchNumber { get; set; }
    public string? ExistingDeliveryNumber { get; set; }

    /// <summary>
    /// Fixed positions: 0 to 3 are the New expiration, manufacturing, batch and delivery values; 4
    /// to 7 are the Existing manufacturing, expiration, batch and delivery values. Unset values
    /// appear as null entries, and dates are boxed.
    /// </summary>
    public object[] GetAllAttributes() => new object[]
    {
        NewExpirationDate,
        NewManufacturingDate,
        NewBatchNumber,
        NewDeliveryNumber,
        ExistingManufacturingDate,
        ExistingExpirationDate,
        ExistingBatchNumber,
        ExistingDeliveryNumber
    };

    public CannotStoreSameProductWithDifferentAttributesOnSameLocationException()
    { }

    /// <summary>
    /// Parameters follow the same order as GetAllAttributes. Two DateTime? and two string? pairs
    /// sit side by side, so swapped arguments still compile.
    /// </summary>
    public CannotStoreSameProductWithDifferentAttributesOnSameLocationException(DateTime? newExpirationDate,
        DateTime? newManufacturingDate,
        string? newBatchNumber,
        string? newDeliveryNumber,
        DateTime? existingManufacturingDate,
        DateTime? existingExpirationDate,
        string? existingBatchNumber,
        string? existingDeliveryNumber) : this()
    {
        NewExpirationDate = newExpirationDate;
        NewManufacturingDate = newManufacturingDate;
        NewBatchNumber = newBatchNumber;
        NewDeliveryNumber = newDeliveryNumber;
        ExistingManufacturingDate = existingManufacturingDate;
        ExistingExpirationDate = existingExpirationDate;
        ExistingBatchNumber = existingBatchNumber;
        ExistingDeliveryNumber = existingDeliveryNumber;
    }
}
