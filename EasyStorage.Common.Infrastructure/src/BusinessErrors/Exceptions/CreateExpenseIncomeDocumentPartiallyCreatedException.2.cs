/*
 * Signals a partly created expense/income document. It can be thrown bare, or it can wrap a caught
 * exception whose message becomes its own through the BusinessException constructor. Either way it
 * yields the same argument-free resource, and the type is not sealed.
 */
using System;
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public class CreateExpenseIncomeDocumentPartiallyCreatedException : BusinessException
{
    public override string ErrorCode => "create_expense_income_document_partially_created";

    public CreateExpenseIncomeDocumentPartiallyCreatedException()
    {
    }

    public CreateExpenseIncomeDocumentPartiallyCreatedException(Exception innerException)
        : base(innerException)
    {
    }

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetCreateExpenseIncomeDocumentPartiallyCreated();
    }
}
