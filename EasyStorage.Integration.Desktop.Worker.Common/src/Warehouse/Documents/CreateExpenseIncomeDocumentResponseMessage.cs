/*
 * Result of creating an expense or income document: a success flag, the document number and a
 * message.
 */
namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents;

public class CreateExpenseIncomeDocumentResponseMessage
{
    public bool Created { get; set; }
    public string DocumentNumber { get; set; }
    public string Message { get; set; }
}
