/*
 * Converts a zero-based page number to a row offset: page 2 with size 25 gives 50.
 */
namespace EasyStorage.Common.Infrastructure.Extensions
{
    public static class PageExtensions
    {
        public static int ToOffset(this int pageNumber, int pageSize)
        {
            return (pageNumber) * pageSize;
        }
    }
}
