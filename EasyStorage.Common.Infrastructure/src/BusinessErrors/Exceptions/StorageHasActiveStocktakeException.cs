/*
 * Error for a storage under an active stocktake, identified by its container and location
 * barcodes.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class StorageHasActiveStocktakeException : BusinessException
{
    public override string ErrorCode => "storage_has_active_stocktake";
    public string? ContainerBarcode { get; set; }
    public string? LocationBarcode { get; set; }

    public StorageHasActiveStocktakeException() { }

    /// <summary>
    /// Both arguments are strings taken container first, so a swapped call still compiles. The
    /// parameterless constructor leaves both null.
    /// </summary>
    public StorageHasActiveStocktakeException(string containerBarcode, string locationBarcode) : this()
    {
        ContainerBarcode = containerBarcode;
        LocationBarcode = locationBarcode;
    }
}
