/*
 * Errors raised when changing product inventory. The attribute conflict error carries both the new
 * and the existing expiration date, manufacturing date, batch number and delivery number, so both
 * sets are available to whoever handles it.
 */
using System;

namespace EasyStorage.Common.Infrastructure.RequestErrors.Exceptions;

public abstract class ChangeProductInventoryBaseRequestException : RequestException
{
}

public sealed class ChangeProductInventoryProductAttributeConflictException : ChangeProductInventoryBaseRequestException
{
    public override string ErrorCode => "change_product_inventory_product_attribute_conflict";
    public DateTime? NewExpirationDate { get; set; }
    public DateTime? NewManufacturingDate { get; set; }
    public string NewBatchNumber { get; set; }
    public string NewDeliveryNumber { get; set; }
    public DateTime? ExistingManufacturingDate { get; set; }
    public DateTime? ExistingExpirationDate { get; set; }
    public string ExistingBatchNumber { get; set; }
    public string ExistingDeliveryNumber { get; set; }
}
