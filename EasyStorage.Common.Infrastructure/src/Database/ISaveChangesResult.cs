/*
 * Outcome of saving changes: a success flag and, on failure, the exception and its category, such
 * as concurrency or a unique constraint.
 */
namespace EasyStorage.Common.Infrastructure.Database;

public interface ISaveChangesResult
{
    bool Success { get; }
    SaveChangesExceptionType ExceptionType { get; set; }
    Exception Exception { get; set; }
}

public enum SaveChangesExceptionType
{
    General = 1,
    Concurrency = 2,
    UniqueIndexConstraint = 3,
    ForeignIndexConstraint = 4
}
