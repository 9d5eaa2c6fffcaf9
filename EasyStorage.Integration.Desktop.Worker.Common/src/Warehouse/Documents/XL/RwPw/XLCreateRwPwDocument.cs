/*
 * XL expense or income document request built on XLSettings, with the constructor setting the
 * initial DocumentType. It adds warehouse symbols, a comment, DocumentCategoryAttributeName and
 * DocumentCategoryName, a CreateDocumentInBuffer flag (false by default), a DocumentSerie string
 * and the positions.
 */
using System.Collections.Generic;
using EasyStorage.Integration.Common.Modules.Warehouse.Documents.Enums;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration.XL;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.XL.RwPw;

public class XLCreateRwPwDocument : XLSettings, ICreateExpenseIncomeDocument
{
    /// <summary>
    /// This is the only constructor, so no instance exists without a document type being supplied.
    /// </summary>
    public XLCreateRwPwDocument(ExpenseIncomeDocumentType type)
    {
        DocumentType = type;
    }

    public ExpenseIncomeDocumentType DocumentType { get; set; }
    public string Comment { get; set; }
    public List<string> WarehousesSymbols { get; set; }
    public string DocumentCategoryAttributeName { get; set; }
    public string DocumentCategoryName { get; set; }
    public bool CreateDocumentInBuffer { get; set; }
    public string DocumentSerie { get; set; }
    public List<XLCreateRwPwDocumentPosition> Positions { get; set; }
}
