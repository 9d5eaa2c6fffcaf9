/*
 * Error for a storage that is missing during a move, carrying its StorageId and a StorageType
 * string.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class MoveStorageDoesntExistException : BusinessException
{
    public override string ErrorCode => "move_storage_doesnt_exist";
    public string? StorageType { get; set; }
    public Guid StorageId { get; set; }
    public MoveStorageDoesntExistException()
    { }

    /// <summary>
    /// Takes the id first and the type second, the reverse of the property order. StorageId is
    /// Guid.Empty after the parameterless constructor.
    /// </summary>
    public MoveStorageDoesntExistException(Guid storageId, string storageType) : this()
    {
        StorageType = storageType;
        StorageId = storageId;
    }
}
