/*
 * Lifecycle of an import, with a separate failure state for exceeding the row limit.
 */
namespace EasyStorage.Common.Infrastructure.Excel;

public enum ImportStatus
{
    New = 0,
    InProgress = 1,
    Completed = 2,
    Failed = 3,
    MaxRowsLimitExceeded = 4
}
