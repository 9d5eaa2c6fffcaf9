/*
 * Asynchronously creates an MM document from the given data and returns its creation result.
 */
using EasyStorage.Integration.Common.Modules.Warehouse.Documents;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.Navireo.MM;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Warehouse.Documents.Services.MM
{
    public interface IMMDocumentCreationService
    {
        Task<CreateMmDocumentResult> CreateDocument(NavireoCreateMMDocument documentData);
    }
}
