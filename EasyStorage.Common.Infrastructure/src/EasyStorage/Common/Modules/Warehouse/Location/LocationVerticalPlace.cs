/*
 * Vertical place of a location on its rack. The mobile client filters tasks by the values the
 * server lists, so no member is named here.
 */
namespace EasyStorage.Common.Modules.Warehouse.Location;

public enum LocationVerticalPlace
{
}
