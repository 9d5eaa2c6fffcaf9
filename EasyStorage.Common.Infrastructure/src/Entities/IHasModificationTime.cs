/*
 * Marks an entity with an optional last modification time.
 */
namespace EasyStorage.Common.Infrastructure.Entities;

public interface IHasModificationTime
{
    DateTime? LastModificationTime { get; set; }
}
