/*
 * Carries the full number of the document issued for a realized ZK.
 */
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Warehouse.Documents.Models.ZkRealization;

public class ZkRealizationDocumentResult
{
    public string DocumentNumber { get; set; }
}
