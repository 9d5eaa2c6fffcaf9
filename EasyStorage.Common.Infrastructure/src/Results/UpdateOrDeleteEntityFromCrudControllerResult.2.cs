/*
 * Pairs an entity with its save result. Success reads SaveChangesResult directly, so that property
 * must be set before Success is read.
 */
using EasyStorage.Common.Infrastructure.Database;

namespace EasyStorage.Common.Infrastructure.Results;

public class UpdateOrDeleteEntityFromCrudControllerResult<T>
{
    public ISaveChangesResult SaveChangesResult { get; set; }
    public T Entity { get; set; }

    public bool Success => SaveChangesResult.Success;
}
