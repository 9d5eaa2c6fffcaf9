/*
 * Request data to set the lock state of the item with this id, with a comment.
 */
namespace EasyStorage.Mobile.Core.Models.Container;

public class SetIsLockedPropertyRequestModel
{
    public Guid Id { get; set; }
    public bool IsLocked { get; set; }
    public string LockComment { get; set; }
}
