/*
 * Soft-delete marker held as a long rather than a bool.
 */
namespace EasyStorage.Common.Infrastructure.Entities;

public interface ISoftDelete
{
    long IsDeleted { get; set; }
}
