/*
 * Optima expense or income document request built on OptimaSettings. Alongside warehouse symbols,
 * a comment, positions and a category name, it has a CreateDocumentInBuffer flag that stays false
 * unless set.
 */
using System.Collections.Generic;
using EasyStorage.Integration.Common.Modules.Warehouse.Documents.Enums;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration.Optima;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.Optima.RwPw;

public class OptimaCreateRwPwDocument : OptimaSettings, ICreateExpenseIncomeDocument
{
    /// <summary>
    /// This is the only constructor, so every instance must be given an initial document type,
    /// although the property stays settable afterwards.
    /// </summary>
    public OptimaCreateRwPwDocument(ExpenseIncomeDocumentType type)
    {
        DocumentType = type;
    }

    public ExpenseIncomeDocumentType DocumentType { get; set; }
    public List<string> WarehousesSymbols { get; set; }
    public string Comment { get; set; }
    public List<OptimaCreateRwPwDocumentPosition> Positions { get; set; }
    public string DocumentCategoryName { get; set; }
    public bool CreateDocumentInBuffer { get; set; }
}
