/*
 * Declares the asynchronous contract for creating documents from a single XLCreateRwPwDocument
 * request.
 */
using EasyStorage.Integration.Common.Modules.Warehouse.Documents;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.XL.RwPw;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Warehouse.Documents.Services.RwPw;

public interface IRwPwDocumentCreationService
{
    /// <summary>
    /// Returns a list rather than one result, so one request can report several created documents.
    /// </summary>
    Task<List<CreateExpenseIncomeDocumentResult>> CreateDocument(XLCreateRwPwDocument documentData);
}
