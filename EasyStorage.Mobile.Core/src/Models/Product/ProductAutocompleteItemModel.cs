/*
 * Describes one product suggestion in an autocomplete list, with its identity, codes, quantity and
 * flags for the date, batch and delivery data the product tracks or requires. Equality and hashing
 * use only Id, so two items with the same Id but different text count as one entry.
 */
using System;
using EasyStorage.Mobile.Core.Infrastructure.FormattedText;

namespace EasyStorage.Mobile.Core.Models.Product;

public class ProductAutocompleteItemModel
{
    public Guid Id { get; set; }
    public string Code { get; set; }
    public string Barcode { get; set; }
    public int Quantity { get; set; }
    /// <summary>
    /// Example: Quantity 3 gives "3x".
    /// </summary>
    public string QuantityText => $"{Quantity}x";
    public string DisplayName { get; set; }
    public ITextFormatted DisplayNameTextFormatted { get; set; }
    public bool NeedsSpecialHandling { get; set; }
    public string Name { get; set; }
    public string Reference { get; set; }
    public bool ProductPackageWithoutBarcode { get; set; }
    
    public bool TrackExpirationDate { get; set; }
    public bool RequireExpirationDate { get; set; }
    public bool TrackManufacturingDate { get; set; }
    public bool RequireManufacturingDate { get; set; }
    public bool TrackBatchNumber { get; set; }
    public bool RequireBatchNumber { get; set; }
    public bool TrackDeliveryNumber { get; set; }

    // Override Equals and GetHashCode to compare based on ID
    public override bool Equals(object obj)
    {
        // Because of the exact type check, an instance of a subclass never equals a base instance,
        // even when the Ids match.
        return obj is ProductAutocompleteItemModel other && GetType() == obj.GetType() && other.Id == Id;
    }

    public override int GetHashCode()
    {
        return Id.GetHashCode();
    }

    public override string ToString()
    {
        // Controls that render items through ToString show DisplayName; a null DisplayName yields
        // null.
        return DisplayName;
    }
}
