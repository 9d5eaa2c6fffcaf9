/*
 * Implicit numbering gives Expense the value 0 and Income 1.
 */
namespace EasyStorage.Integration.Common.Modules.Warehouse.Documents.Enums
{
    public enum ExpenseIncomeDocumentType
    {
        Expense,
        Income,
    }
}
