/*
 * Turns a verified sale into a realization document, but only when the sale's reference type is
 * exactly "zk". Other types succeed at once with nothing created. For "zk" sales, the ZK
 * realization service builds the document, and success depends on whether it returns a document
 * number. The number is then logged.
 */
using EasyStorage.Integration.Common.Modules.Sale.Sale;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Warehouse.Documents.Services.ZkRealization;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.Subiekt;
using EasyStorage.Integration.Common.Infrastructure.IntegrationLog;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Sale.Sale.Services.EventProcessing.Control;

public class ProcessVerifiedSaleService
{
    private readonly ZkRealizationDocumentService _zkRealizationDocumentService;

    public ProcessVerifiedSaleService(ZkRealizationDocumentService zkRealizationDocumentService)
    {
        _zkRealizationDocumentService = zkRealizationDocumentService;
    }

    public async Task<ProcessVerifiedSaleResult> ProcessVerifiedSale(
        SubiektProcessVerifiedSaleSettings subiektProcessVerifiedSaleSettings
    )
    {
        var result = new ProcessVerifiedSaleResult();

        // This is an ordinal, case-sensitive check, so "ZK" or "Zk" would count as another type.
        // Those sales are reported as successful with no document created.
        if (subiektProcessVerifiedSaleSettings.DocumentReferenceType != "zk")
        {
            result.Success = true;
            return result;
        }

        var documentResult = await _zkRealizationDocumentService.CreateRealizationDocument(subiektProcessVerifiedSaleSettings);

        // An empty or null number means no document was made. Success is then left at the result's
        // default, not set to true here, and no log entry is added.
        if (!string.IsNullOrEmpty(documentResult.DocumentNumber))
        {
            result.Success = true;
            result.IntegrationInfoLogs.Add(new IntegrationLogModel(IntegrationLogDescriptionFormattableResource.GetDocumentCreatedSuccessfully(documentResult.DocumentNumber)));
        }        

        return result;
    }
}
