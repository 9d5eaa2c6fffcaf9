/*
 * Error for moving a container onto a location that already holds another container.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class MoveContainerOnLocationIsAlreadyOtherContainerException : BusinessException
{
    public override string ErrorCode => "move_container_on_location_is_already_other_container";
    /// <summary>
    /// Barcode of the occupied storage; it is null when the parameterless constructor is used.
    /// </summary>
    public string? StorageBarcode { get; set; }

    public MoveContainerOnLocationIsAlreadyOtherContainerException() { }

    public MoveContainerOnLocationIsAlreadyOtherContainerException(string storageBarcode) : this() => StorageBarcode = storageBarcode;
}
