/*
 * Base request shapes for grid screens. One is a paged, filtered query answered with a GridResult,
 * and the other is an export that takes the same filter groups and returns file bytes. Both
 * declare NoRequestException as their exception type.
 */
using EasyStorage.Common.Infrastructure.Api.JsGrid.AdvancedFilters;
using EasyStorage.Common.Infrastructure.File;
using EasyStorage.Common.Infrastructure.RequestErrors.Exceptions;

namespace EasyStorage.Common.Infrastructure.Api.JsGrid;

public abstract class EasyStorageApiGridRequest<TFilterModel, TResult> : EasyStorageApiRequest<GridResult<TResult>, NoRequestException> 
{
    public List<Group> Filters { get; set; }
    public PageModel Page { get; set; }
}

public abstract class EasyStorageApiGridExportRequest :
    EasyStorageApiRequest<FileDownloadModel<byte[]>, NoRequestException> 
{
    public List<Group> Filters { get; set; }
}

public class GridResult<T>
{
    public List<T> Rows { get; set; }
    public int RowsTotalCount { get; set; }
}
