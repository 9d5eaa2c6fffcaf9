namespace EasyStorage.Mobile.Core.Models.Storage;

/// <summary>
/// A storage found as the destination of a pick, with what makes it unfit for one.
/// </summary>
public class PickDestinationStorageFullModel : StorageFullModel
{
    public bool NotInReceiveZone { get; set; }
    public bool StorageIsNotEmpty { get; set; }
}
