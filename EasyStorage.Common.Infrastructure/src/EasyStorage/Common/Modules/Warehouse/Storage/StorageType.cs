/*
 * Kinds of storage, from a whole warehouse down to a location, a container on it and a pick
 * container.
 */
namespace EasyStorage.Common.Modules.Warehouse.Storage;

public enum StorageType
{
    Warehouse = 0,
    Location = 1,
    Container = 2,
    PickContainer = 3
}
