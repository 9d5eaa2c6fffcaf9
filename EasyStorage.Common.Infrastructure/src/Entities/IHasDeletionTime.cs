/*
 * Soft-deletable entity that also keeps an optional deletion time.
 */
namespace EasyStorage.Common.Infrastructure.Entities;

public interface IHasDeletionTime : ISoftDelete
{
    DateTime? DeletionTime { get; set; }
}
