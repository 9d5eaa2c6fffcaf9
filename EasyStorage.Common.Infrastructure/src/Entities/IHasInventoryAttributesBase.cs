/*
 * Shared inventory attributes for items, all optional: two nullable dates and a nullable batch
 * string. The product tracking settings decide whether each one is tracked or required.
 */
namespace EasyStorage.Common.Infrastructure.Entities;

public interface IHasInventoryAttributesBase
{
    /// <summary>
    /// Expired date on particular items(operation, stock item, etc) in system.
    /// </summary>
    public DateTime? ExpirationDate { get; set; }
    /// <summary>
    /// Batch number on particular items(operation, stock item, etc) in system.
    /// </summary>
    public string? BatchNumber { get; set; }
    /// <summary>
    /// Manufacturing date on particular items(operation, stock item, etc) in system.
    /// </summary>
    public DateTime? ManufacturingDate { get; set; }
}
