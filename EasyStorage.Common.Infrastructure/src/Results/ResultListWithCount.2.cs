/*
 * Holds a list of rows together with a separate total row count.
 */
namespace EasyStorage.Common.Infrastructure.Results;

public class ResultListWithCount<T>
    where T : class
{
    public List<T> Rows { get; set; }
    public int RowsTotalCount { get; set; }
}
