/*
 * Describes a business error in which one product on one location has differing attributes,
 * holding new and existing expiration dates, manufacturing dates, batch numbers and delivery
 * numbers side by side. The eight-argument constructor fills every property, and the parameterless
 * one leaves them null. CreateResource turns the four dates into text and passes all eight values
 * to IntegrationLogDescriptionFormattableResource.
 */
using System;
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class CannotStoreSameProductWithDifferentAttributesOnSameLocationException : BusinessException
{
    public override string ErrorCode => "cannot_store_same_product_with_different_attributes_on_same_location";

    public DateTime? NewExpirationDate { get; set; }
    public DateTime? NewManufacturingDate { get; set; }
    public string NewBatchNumber { get; set; }
    public string NewDeliveryNumber { get; set; }

    public DateTime? ExistingManufacturingDate { get; set; }
    public DateTime? ExistingExpirationDate { get; set; }
    public string ExistingBatchNumber { get; set; }
    public string ExistingDeliveryNumber { get; set; }
        
    /// <summary>
    /// Returns the eight values boxed in a fixed order: new expiration, new manufacturing, new
    /// batch and new delivery, then existing manufacturing before existing expiration, existing
    /// batch and existing delivery. Null properties appear as null entries.
    /// </summary>
    public object[] GetAllAttributes()
    {
        return new object[]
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
    }

    public CannotStoreSameProductWithDifferentAttributesOnSameLocationException()
    {
    }

    public CannotStoreSameProductWithDifferentAttributesOnSameLocationException(
        DateTime? newExpirationDate,
        DateTime? newManufacturingDate,
        string newBatchNumber, 
        string newDeliveryNumber,
        DateTime? existingManufacturingDate, 
        DateTime? existingExpirationDate,
        string existingBatchNumber, 
        string existingDeliveryNumber)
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
    
    public override FormattableResource CreateResource()
    {
        // Each date becomes a two-digit day, a two-digit month and a four-digit year joined by
        // dots. A null date becomes an empty string, while null batch or delivery numbers are
        // passed on unchanged.
        var newExpirationDateString = (NewExpirationDate?.ToString("dd.MM.yyyy")) ?? string.Empty;
        var newManufacturingDateString = (NewManufacturingDate?.ToString("dd.MM.yyyy")) ?? string.Empty;

        var existingManufacturingDateString = (ExistingManufacturingDate?.ToString("dd.MM.yyyy")) ?? string.Empty;
        var existingExpirationDateString = (ExistingExpirationDate?.ToString("dd.MM.yyyy")) ?? string.Empty;
        
        // Arguments keep the order of GetAllAttributes, including existing manufacturing before
        // existing expiration. Reordering here changes which value reaches each parameter of the
        // resource method.
        return IntegrationLogDescriptionFormattableResource.GetCannotStoreSameProductWithDifferentAttributesOnSameLocation(
                                                            newExpirationDateString,
                                                            newManufacturingDateString,
                                                            NewBatchNumber,
                                                            NewDeliveryNumber,
                                                            existingManufacturingDateString,
                                                            existingExpirationDateString,
                                                            ExistingBatchNumber,
                                                            ExistingDeliveryNumber);
    }
}
