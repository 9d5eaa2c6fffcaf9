/*
 * Nexo expense or income document request built on NexoSferaSettings. The constructor sets
 * DocumentType, which stays settable. Unlike the Navireo and Subiekt variants, its warehouse list
 * is named WarehouseSymbols, not WarehousesSymbols.
 */
using System.Collections.Generic;
using EasyStorage.Integration.Common.Modules.Warehouse.Documents.Enums;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration.Nexo;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.Nexo.RxPx;

public class NexoCreateRwPwDocument : NexoSferaSettings, ICreateExpenseIncomeDocument
{
    public NexoCreateRwPwDocument(ExpenseIncomeDocumentType type)
    {
        DocumentType = type;
    }

    public ExpenseIncomeDocumentType DocumentType { get; set; }
    public string Comment { get; set; }
    public string DocumentCategoryName { get; set; }
    public List<string> WarehouseSymbols { get; set; }
    public List<NexoCreateRwPwDocumentPosition> Positions { get; set; }
}
