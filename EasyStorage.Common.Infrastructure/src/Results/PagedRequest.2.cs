/*
 * Carries two paging numbers: rows to skip and rows to take.
 */
namespace EasyStorage.Common.Infrastructure.Results;

public class PagedRequest
{
    public int Skip { get; set; }

    public int Take { get; set; }
}
