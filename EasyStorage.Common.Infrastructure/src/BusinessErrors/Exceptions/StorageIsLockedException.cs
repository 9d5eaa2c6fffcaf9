/*
 * Error for a locked storage, carrying its StorageId and StorageType.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class StorageIsLockedException : BusinessException
{
    public Guid StorageId { get; set; }
    public string StorageType { get; set; } = null!;
    public override string ErrorCode => "storage_is_locked";

    public StorageIsLockedException()
    { }

    /// <summary>
    /// The parameterless constructor leaves StorageId as Guid.Empty and StorageType null despite
    /// its null! initializer.
    /// </summary>
    public StorageIsLockedException(Guid storageId, string storageType) : this()
    {
        StorageId = storageId;
        StorageType = storageType;
    }
}
