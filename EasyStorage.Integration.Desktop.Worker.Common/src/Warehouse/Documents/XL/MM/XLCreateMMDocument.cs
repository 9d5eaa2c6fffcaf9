/*
 * Request to create an XL MM document built on XLSettings. It adds source and destination
 * warehouse symbols, a comment, both a DocumentCategoryAttributeName and a DocumentCategoryName, a
 * DocumentSerie string and the positions.
 */
using System.Collections.Generic;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration.XL;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.XL.MM;

public class XLCreateMMDocument : XLSettings, ICreateMmDocument
{
    public string SourceWarehouseSymbol { get; set; }
    public string DestinationWarehouseSymbol { get; set; }
    public string Comment { get; set; }
    public string DocumentCategoryAttributeName { get; set; }
    public string DocumentCategoryName { get; set; }
    public string DocumentSerie { get; set; }
    public List<XLMMDocumentPosition> Positions { get; set; }
}
