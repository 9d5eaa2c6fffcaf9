/*
 * Request to create a Subiekt MM document. It carries operator credentials and a connection string
 * directly rather than through a shared settings base, plus source and destination warehouse
 * symbols, a comment, a category name and the positions.
 */
using System.Collections.Generic;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.Subiekt.MM;

public class SubiektCreateMMDocument : ICreateMmDocument
{
    public string OperatorLogin { get; set; }
    public string OperatorPassword { get; set; }
    public string ConnectionString { get; set; }
    public string SourceWarehouseSymbol { get; set; }
    public string DestinationWarehouseSymbol { get; set; }
    public string Comment { get; set; }
    public string DocumentCategoryName { get; set; }
    public List<SubiektMMDocumentPosition> Positions { get; set; }
}
