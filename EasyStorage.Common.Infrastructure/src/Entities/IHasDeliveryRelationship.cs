/*
 * Entity that may be linked to a delivery through an optional id.
 */
namespace EasyStorage.Common.Infrastructure.Entities;

public interface IHasDeliveryRelationship
{
    public Guid? DeliveryId { get; set; }
}
