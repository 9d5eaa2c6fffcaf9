/*
 * Grid page and sort settings; ResultShouldBePaged is false when RowsPerPage is zero or negative,
 * for example 0 or -1.
 */
namespace EasyStorage.Common.Infrastructure.Api.JsGrid;

public class PageModel
{
    public int Page { get; set; }
    public int RowsPerPage { get; set; }
    public List<SortModel> Sorting { get; set; }
    
    public bool ResultShouldBePaged => RowsPerPage > 0;
}

public class SortModel
{
    public string SortBy { get; set; }
    public bool SortDesc { get; set; }
}
