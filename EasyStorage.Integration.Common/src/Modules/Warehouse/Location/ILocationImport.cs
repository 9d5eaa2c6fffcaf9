/*
 * Declares an empty interface; any type can implement it without adding members.
 */
namespace EasyStorage.Integration.Common.Modules.Warehouse.Location
{
    public interface ILocationImport
    {
    }
}
