/*
 * Declares the asynchronous contract that creates an MM document from XLCreateMMDocument data and
 * returns a CreateMmDocumentResult.
 */
using EasyStorage.Integration.Common.Modules.Warehouse.Documents;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.XL.MM;
using System.Threading.Tasks;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Warehouse.Documents.Services.MM;

public interface IMMDocumentCreationService
{
    Task<CreateMmDocumentResult> CreateDocument(XLCreateMMDocument documentData);
}
