/*
 * Request to create a Nexo MM document, inheriting NexoSferaSettings and adding source and
 * destination warehouse symbols, a comment, an optional PzId, a category name and the positions.
 */
using System.Collections.Generic;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration.Nexo;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.Nexo.MM;

public class NexoCreateMMDocument : NexoSferaSettings, ICreateMmDocument
{
    public string SourceWarehouseSymbol { get; set; }
    public string DestinationWarehouseSymbol { get; set; }
    public string Comment { get; set; }
    public int? PzId { get; set; }
    public string DocumentCategoryName { get; set; }
    public List<NexoMMDocumentPosition> Positions { get; set; }
}
