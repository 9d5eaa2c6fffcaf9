/*
 * Handles a verified sale, but only documents with reference type Zs get any work. For those,
 * ZsTargetDocumentService is asked to create a default target document; every other type is
 * reported as successful at once. For Zs, success rests solely on whether a document number came
 * back, and in that case an info log naming the number is added.
 */
using EasyStorage.Common.Modules.Configuration.Integration.Resources;
using EasyStorage.Integration.Common.Infrastructure.IntegrationLog;
using EasyStorage.Integration.Common.Modules.Sale.Sale;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.XL;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Warehouse.Documents.Models.ZsTargetDocument;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Warehouse.Documents.Services.ZsTargetDocument;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Services.EventProcessing.Control;

public class ProcessVerifiedSaleService
{
    private readonly ZsTargetDocumentService _zsTargetDocumentService;

    public ProcessVerifiedSaleService(ZsTargetDocumentService zsTargetDocumentService)
    {
        _zsTargetDocumentService = zsTargetDocumentService;
    }

    public async Task<ProcessVerifiedSaleResult> ProcessVerifiedSale(XLProcessVerifiedSaleSettings xLProcessVerifiedSaleSettings)
    {
        var result = new ProcessVerifiedSaleResult();

        // Non-Zs types need no target document, so they succeed without calling the service.
        if (xLProcessVerifiedSaleSettings.DocumentReferenceType != "Zs")
        {
            result.Success = true;
            return result;
        }

        var defaultTargetDocumentResult = await _zsTargetDocumentService.CreateDefaultTargetDocument(xLProcessVerifiedSaleSettings);
        // An empty or null number leaves Success unset and adds no log. No exception is raised
        // here, so the caller sees only the result flags.
        if (!string.IsNullOrEmpty(defaultTargetDocumentResult.DocumentNumber))
        {
            result.Success = true;
            result.IntegrationInfoLogs.Add(new IntegrationLogModel(IntegrationLogDescriptionFormattableResource.GetDocumentCreatedSuccessfully(defaultTargetDocumentResult.DocumentNumber)));
        }      

        return result;
    }
}
