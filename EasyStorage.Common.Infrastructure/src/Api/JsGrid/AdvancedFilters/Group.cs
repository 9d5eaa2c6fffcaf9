/*
 * Bundles several filters into one group; grid requests carry a list of these groups.
 */
namespace EasyStorage.Common.Infrastructure.Api.JsGrid.AdvancedFilters;

public class Group
{
    public List<Filter> Filters { get; set; }
}
