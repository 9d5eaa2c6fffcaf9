/*
 * Contract for creating an MM (inter-warehouse movement) document in Navireo from
 * NavireoCreateMMDocument data, answering asynchronously with a CreateMmDocumentResult.
 */
using System.Threading.Tasks;
using EasyStorage.Integration.Common.Modules.Warehouse.Documents;
using EasyStorage.Integration.Desktop.Worker.Common.Infrastructure;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.Navireo.MM;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Consts;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.Warehouse.Services;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Parameter.OwnField.Db;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Stock.Product.Services.Export;
using InsERT;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Warehouse.Documents.Services.MM;

public interface IMMDocumentCreationService
{
    /// <summary>
    /// One call takes a single document's data and yields one result, unlike the RW/PW contract,
    /// which returns a list.
    /// </summary>
    Task<CreateMmDocumentResult> CreateDocument(NavireoCreateMMDocument documentData);
}
