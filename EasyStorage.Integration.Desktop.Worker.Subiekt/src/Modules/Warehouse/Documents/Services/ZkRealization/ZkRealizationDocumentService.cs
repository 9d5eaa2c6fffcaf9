/*
 * Reads the order's id, warehouse, number and realized flag with one Dapper query, and opens a
 * Sfera session only after those checks pass. Inside DoAction the COM objects are tracked by a
 * ComScope, which releases them when the lambda ends. The result object is filled there and
 * returned afterwards.
 */
using Dapper;
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Integration.Common.Modules.Configuration.IntegrationExternal.Subiekt.Enums;
using EasyStorage.Integration.Desktop.Worker.Common.Infrastructure;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.Subiekt;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Enums;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.SubiektSfera;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Warehouse.Documents.Models.ZkRealization;
using InsERT;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Warehouse.Documents.Services.ZkRealization;

/// <summary>
/// Realizes a verified customer order (ZK): issues, on the order's warehouse, the WZ or WZ with VAT
/// that the settings ask for, based on the order, and returns its full number. An order that is not
/// there, or that already has its realization document, is refused before Subiekt is started.
/// </summary>
public class ZkRealizationDocumentService
{
    private readonly SubiektSferaApplicationServiceFactory _subiektSferaApplicationServiceFactory;
    private readonly ILoggerService<ComScope> _loggerService;

    public ZkRealizationDocumentService(SubiektSferaApplicationServiceFactory subiektSferaApplicationServiceFactory,
        ILoggerService<ComScope> loggerService)
    {
        _subiektSferaApplicationServiceFactory = subiektSferaApplicationServiceFactory;
        _loggerService = loggerService;
    }

    public async Task<ZkRealizationDocumentResult> CreateRealizationDocument(SubiektProcessVerifiedSaleSettings settings)
    {
        // settings.DocumentId is matched against the order's dok_Id.
        var order = await GetZkOrderMetadata(settings.ConnectionString, settings.DocumentId);

        if (order == null)
        {
            throw new ExternalIntegrationDocumentNotFoundException(settings.DocumentId);
        }

        if (order.OrderRealized)
        {
            throw new ExternalIntegrationOrderAlreadyRealizedException();
        }

        var result = new ZkRealizationDocumentResult();

        // The operator login and password from the settings open the Sfera instance. The label
        // passed to DoAction names the order and the document type.
        _subiektSferaApplicationServiceFactory
            .GetInstance(settings.ConnectionString, settings.OperatorLogin, settings.OperatorPassword)
            .DoAction(subiektApp =>
            {
                // Disposing the scope at the end of the lambda releases the tracked objects even
                // when Zapisz throws.
                using var scope = new ComScope(_loggerService);

                var documentManager = scope.Track(subiektApp.SuDokumentyManager);
                // Any type other than WzWithVat gives a plain WZ.
                var document = scope.Track((SuDokument)(settings.ZkOrderRealizationDocumentType == SubiektZkOrderRealizationDocumentTypeEnum.WzWithVat
                    ? documentManager.DodajWZv()
                    : documentManager.DodajWZ()));

                document.NaPodstawie(order.dok_Id);
                document.MagazynId = order.dok_MagId;
                document.Zapisz();

                // Zamknij is reached only if Zapisz succeeds, and a missing number leaves
                // DocumentNumber null.
                result.DocumentNumber = document.NumerPelny?.ToString();
                document.Zamknij();
            }, $"Realize ZK {order.dok_NrPelny} (documentId {order.dok_Id}) as {settings.ZkOrderRealizationDocumentType}");

        return result;
    }

    /// <summary>
    /// The order counts as realized once it points at a target document.
    /// </summary>
    private static async Task<ZkOrderMetadata?> GetZkOrderMetadata(string connectionString, int documentId)
    {
        // Dapper opens the connection for the query, and the connection is disposed asynchronously
        // afterwards. No matching row, including the id of a document that is not a ZK, gives
        // null, which the caller reports as not found. A null or 0 dok_DoDokId means not realized,
        // while 1234 gives OrderRealized true. The nolock hint reads without shared locks and can
        // see uncommitted rows.
        await using var connection = new SqlConnection(connectionString);
        return await connection.QueryFirstOrDefaultAsync<ZkOrderMetadata>(@"
                                select dok_Id
                                    ,dok_MagId
                                    ,dok_NrPelny
                                    ,cast(case when isnull(dok_DoDokId, 0) <> 0 then 1 else 0 end as bit) OrderRealized
                                from dbo.dok__Dokument (nolock)
                                where dok_Id = @documentId and dok_Typ = @zkDoc
                ", new
        {
            documentId,
            zkDoc = SubiektDocumentType.Zk
        });
    }
}
