/*
 * Container data added to the shared storage fields; its display name is just the Barcode
 * inherited from StorageBasicModel.
 */
using EasyStorage.Mobile.Core.Models.Storage;

namespace EasyStorage.Mobile.Core.Models.Container;

public class ContainerModel : StorageBasicModel
{
    public int UnitId { get; set; }
    public bool IsInUse { get; set; }
    public bool IsLocked { get; set; }
    public Guid OwnerId { get; set; }
    public Guid WarehouseId { get; set; }

    public string FormatContainerName() => Barcode;
}
