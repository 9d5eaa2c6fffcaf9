/*
 * Holds the storage, warehouse and owner names. FormatDisplayName puts the storage name first,
 * followed in parentheses by the warehouse and owner names passed through the JoinByCommaIfNotNull
 * extension.
 */
using EasyStorage.Common.Infrastructure.Extensions;

namespace EasyStorage.Common.Modules.Warehouse.Storage;

public class StorageDisplay
{
    public string StorageName { get; }
    public string WarehouseName { get; }
    public string OwnerName { get; }

    public StorageDisplay(string storageName, string warehouseName, string ownerName)
    {
        StorageName = storageName;
        WarehouseName = warehouseName;
        OwnerName = ownerName;
    }

    public string FormatDisplayName()
    {
        return StorageName + " (" + new[] { WarehouseName, OwnerName }.JoinByCommaIfNotNull() + ")";
    }
}
