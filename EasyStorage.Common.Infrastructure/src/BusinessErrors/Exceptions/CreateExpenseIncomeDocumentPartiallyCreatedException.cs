/*
 * Error for an expense or income document only partly created, optionally wrapping the cause.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public class CreateExpenseIncomeDocumentPartiallyCreatedException : BusinessException
{
    public override string ErrorCode => "create_expense_income_document_partially_created";

    public CreateExpenseIncomeDocumentPartiallyCreatedException()
    { }

    /// <summary>
    /// A null innerException throws, since its Message is read before the base call.
    /// </summary>
    public CreateExpenseIncomeDocumentPartiallyCreatedException(Exception innerException) : base(innerException)
    {
    }
}
