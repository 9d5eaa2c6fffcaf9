/*
 * Options class holding the default number of items per data page.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.Settings
{
    public class PagingOptions
    {
        public int DefaultDataPageSize { get; set; }
    }
}
