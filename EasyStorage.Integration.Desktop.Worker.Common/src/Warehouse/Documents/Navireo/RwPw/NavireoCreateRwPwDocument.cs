/*
 * Request to create a Navireo expense or income document. Its ExpenseIncomeDocumentType is set by
 * the only constructor but can still be changed afterwards. It also carries a connection string,
 * operator credentials, a list of warehouse symbols, a comment, a category name and positions.
 */
using System.Collections.Generic;
using EasyStorage.Integration.Common.Modules.Warehouse.Documents.Enums;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.Navireo.RwPw;

public class NavireoCreateRwPwDocument : ICreateExpenseIncomeDocument
{
    public NavireoCreateRwPwDocument(ExpenseIncomeDocumentType type)
    {
        DocumentType = type;
    }

    public string ConnectionString { get; set; }
    public ExpenseIncomeDocumentType DocumentType { get; set; }
    public string OperatorLogin { get; set; }
    public string OperatorPassword { get; set; }
    public List<string> WarehousesSymbols { get; set; }
    public string Comment { get; set; }
    public string DocumentCategoryName { get; set; }
    public List<NavireoCreateRwPwDocumentPosition> Positions { get; set; }
}
