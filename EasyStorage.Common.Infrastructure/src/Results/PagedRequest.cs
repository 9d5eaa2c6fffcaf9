/*
 * Paging window: how many rows to skip and how many to take.
 */
namespace EasyStorage.Common.Infrastructure.Results;

public class PagedRequest
{
    public int Skip { get; set; }
    public int Take { get; set; }
}
