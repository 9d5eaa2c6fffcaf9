/*
 * Marks an entity with a required creation timestamp.
 */
namespace EasyStorage.Common.Infrastructure.Entities;

public interface IHasCreationTime
{
    DateTime CreationTime { get; set; }
}
