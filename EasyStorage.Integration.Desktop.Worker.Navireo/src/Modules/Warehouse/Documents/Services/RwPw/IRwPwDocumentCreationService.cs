/*
 * Asynchronously creates documents from one RW/PW request and returns a list, since one request
 * can yield several results.
 */
using EasyStorage.Integration.Common.Modules.Warehouse.Documents;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.Navireo.RwPw;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Warehouse.Documents.Services.RwPw
{
    public interface IRwPwDocumentCreationService
    {
        Task<List<CreateExpenseIncomeDocumentResult>> CreateDocument(NavireoCreateRwPwDocument documentData);
    }
}
