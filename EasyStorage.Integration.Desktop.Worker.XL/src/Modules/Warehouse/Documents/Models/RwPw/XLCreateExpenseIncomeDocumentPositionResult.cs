/*
 * Adds a ProductCode string to the shared CreateExpenseIncomeDocumentPositionResult and keeps
 * every inherited member.
 */
using EasyStorage.Integration.Common.Modules.Warehouse.Documents;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Warehouse.Documents.Models.RwPw;

public class XLCreateExpenseIncomeDocumentPositionResult : CreateExpenseIncomeDocumentPositionResult
{
    public string ProductCode { get; set; }
}
