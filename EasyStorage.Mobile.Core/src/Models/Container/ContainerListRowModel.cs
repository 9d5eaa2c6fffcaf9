/*
 * Row data for a container list: id, barcode, lock state and the barcode of its location.
 */
namespace EasyStorage.Mobile.Core.Models.Container;

public class ContainerListRowModel
{
    public Guid Id { get; set; }
    public string Barcode { get; set; }
    public bool IsLocked { get; set; }
    public string LocationBarcode { get; set; }
}
