/*
 * Applies a sale update request to a sale document through SaleDbService. Only control-comment
 * settings are acted on. The comment is appended to the given document and, when rewriting is
 * enabled for reference type "zk", also to the target document looked up for it. Any other
 * settings type returns Success = false without touching the database.
 */
using EasyStorage.Integration.Common.Modules.Sale.Sale;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.Subiekt.UpdateSaleSettings;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Sale.Sale.Services.Db;
using System;
using System.Threading.Tasks;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Sale.Sale.Services.Update;

public class UpdateSaleService
{
    private readonly SaleDbService _saleDbService;

    public UpdateSaleService(SaleDbService saleDbService)
    {
        _saleDbService = saleDbService;
    }

    public async Task<UpdateSaleResult> UpdateState(SubiektUpdateSaleSettingsBase subiektUpdateSaleSettingsBase)
    {
        if (subiektUpdateSaleSettingsBase is SubiektUpdateSaleControlCommentSettings subiektUpdateSaleControlCommentSettings)
        {
            await _saleDbService.AppendDocumentComment(subiektUpdateSaleControlCommentSettings.ConnectionString,
                subiektUpdateSaleControlCommentSettings.SaleDocumentId,
                subiektUpdateSaleControlCommentSettings.ControlComment);
            // The comparison is ordinal and case-sensitive, so only the exact lowercase "zk"
            // triggers the second append.
            if (subiektUpdateSaleControlCommentSettings.RewriteCommentFromZkToTargetDocument &&
                subiektUpdateSaleControlCommentSettings.SaleReferenceType == "zk")
            {
                var targetDocumentId = await _saleDbService.GetTargetDocumentId(subiektUpdateSaleControlCommentSettings.ConnectionString,
                    subiektUpdateSaleControlCommentSettings.SaleDocumentId);
                await _saleDbService.AppendDocumentComment(subiektUpdateSaleControlCommentSettings.ConnectionString,
                    targetDocumentId,
                    subiektUpdateSaleControlCommentSettings.ControlComment);
            }

            return new UpdateSaleResult()
            {
                Success = true
            };
        }

        // Reached for every settings subtype other than the control-comment one.
        return new UpdateSaleResult()
        {
            Success = false
        };
    }
}
