/*
 * Carries the basic data of a storage: its id, barcode, numeric storage type id, owner reference
 * and linked location model, plus a deletion value typed as long.
 */
using EasyStorage.Mobile.Core.Models.Location;

namespace EasyStorage.Mobile.Core.Models.Storage;

public class StorageBasicModel
{
    public System.Guid Id { get; set; }
    public string Barcode { get; set; }
    public int StorageTypeId { get; set; }
    public string OwnerReference { get; set; }
    public LocationModel Location { get; set; }
    public long IsDeleted { get; set; }
}
