/*
 * Request to create an Optima MM document on top of OptimaSettings: source and destination
 * warehouse symbols, a comment, an optional PzId and the positions. Unlike the Nexo variant, it
 * has no category name.
 */
using System.Collections.Generic;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration.Optima;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.Optima.MM;

public class OptimaCreateMMDocument : OptimaSettings, ICreateMmDocument
{
    public string SourceWarehouseSymbol { get; set; }
    public string DestinationWarehouseSymbol { get; set; }
    public string Comment { get; set; }
    public int? PzId { get; set; }
    public List<OptimaMMDocumentPosition> Positions { get; set; }
}
