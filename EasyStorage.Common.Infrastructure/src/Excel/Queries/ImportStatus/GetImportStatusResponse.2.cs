/*
 * Status of an Excel import task: its state, total and imported entity counts, and a progress
 * value.
 */
using System;

namespace EasyStorage.Common.Infrastructure.Excel.Queries.ImportStatus;

public class GetImportStatusResponse
{
    public Guid ImportTaskId { get; set; }

    public Excel.ImportStatus Status { get; set; }

    public int TotalNumberOfEntities { get; set; }

    public int ImportedNumberOfEntities { get; set; }

    public int Progress { get; set; }
}
