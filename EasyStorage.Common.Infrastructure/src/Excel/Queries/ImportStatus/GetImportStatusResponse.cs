/*
 * Status snapshot for one import task: its state, total and imported entity counts, and a progress
 * value.
 */
namespace EasyStorage.Common.Infrastructure.Excel.Queries.ImportStatus;

using System;

public class GetImportStatusResponse
{
    public Guid ImportTaskId { get; set; }

    public Infrastructure.Excel.ImportStatus Status { get; set; }

    public int TotalNumberOfEntities { get; set; }

    public int ImportedNumberOfEntities { get; set; }

    public int Progress { get; set; }
}
