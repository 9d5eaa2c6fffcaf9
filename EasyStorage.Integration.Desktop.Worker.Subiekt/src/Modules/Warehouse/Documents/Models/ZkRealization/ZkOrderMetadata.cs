/*
 * Plain mutable data holder with two integer ids, a string and an OrderRealized flag; no logic.
 */
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Warehouse.Documents.Models.ZkRealization;

public class ZkOrderMetadata
{
    public int dok_Id { get; set; }
    public int dok_MagId { get; set; }
    public string dok_NrPelny  { get; set; }
    public bool OrderRealized { get; set; }
}
