/*
 * Lifecycle of an export: new, in progress, then completed or failed.
 */
namespace EasyStorage.Common.Infrastructure.Excel;

public enum ExportStatus
{
    New = 0, 
    InProgress = 1,
    Completed = 2,
    Failed = 3
}
