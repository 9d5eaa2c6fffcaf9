using EasyStorage.Common.Infrastructure.Application;
using EasyStorage.Common.Infrastructure.Transactions;
using EasyStorage.Common.Modules.Purchase.Purchase;
using EasyStorage.Integration.Common.Modules.Stock.Shared;
using EasyStorage.Integration.Common.Shared.ImportEntity;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.XL;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Commands;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Document;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.DependencyInjection;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Services.Db;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Services.Db.WarehouseDocument;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Services.Update;
using EasyStorage.Tests.Driver;
using Microsoft.Data.SqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EasyStorage.Tests.Workers;

/// <summary>
/// The stand-in server offers the built XL worker; the driver installs it and starts it for each command.
/// </summary>
public sealed class XlDriver : IDisposable
{
    public DriverProcesses Processes { get; } =
        WorkerDriver.Start("xl", ApplicationType.IntegrationDesktopWorkerXl, "001_EasyStorageIntegrationDesktopWor");

    public Task<JObject> Send(string command, object settings) =>
        Processes.ProcessMessage(command, settings);

    public void Dispose() => Processes.Dispose();
}

public class XlWorkerTests(XlDriver driver) : IClassFixture<XlDriver>
{
    private static string UnreachableDatabase() =>
        $"Server=127.0.0.1,{DriverProcesses.FreePort()};Database=xl;User Id=sa;Password=none;Connect Timeout=1";

    private static JObject XlSettings(object job)
    {
        var settings = JObject.FromObject(new
        {
            ConnectionString = UnreachableDatabase(),
            OperatorLogin = "operator",
            OperatorPassword = "secret",
            XLCompanyName = "company",
            XlLicenseKeyServer = "127.0.0.1"
        });
        settings.Merge(JObject.FromObject(job));
        return settings;
    }

    [Fact]
    public async Task CheckConnection_reports_the_unreachable_database_and_the_refused_XL_login()
    {
        var answer = await driver.Send("CheckConnection", XlSettings(new { ApplicationUserLogin = "operator", ApplicationUserPassword = "secret" }));

        var check = WorkerDriver.AssertDatabaseUnreachable(answer);
        Assert.False(check["ApiConnectionSuccess"]!.Value<bool>());
        Assert.Contains("Cannot login to XL. Login result code: 4. Details: The licence key server gave no licence.", check["ApiConnectionExceptionMessage"]!.ToString());
    }

    [Fact]
    public async Task Document_creation_reads_the_database_first_so_the_worker_fails_without_it()
    {
        var rwPw = await driver.Send("CreateRwPwDocument", XlSettings(new
        {
            DocumentType = "Expense", DocumentCategoryAttributeName = "Category", WarehousesSymbols = new[] { "MAG" },
            Positions = new[] { new { XLProductId = 1, Quantity = 2, Code = "P1", WarehouseSymbol = "MAG" } }
        }));
        var mm = await driver.Send("CreateMMDocument", XlSettings(new
        {
            SourceWarehouseSymbol = "MAG", DestinationWarehouseSymbol = "MAG2", DocumentCategoryAttributeName = "Category",
            Positions = new[] { new { XlProductId = 1, Quantity = 2, Code = "P1" } }
        }));

        foreach (var answer in new[] { rwPw, mm })
        {
            Assert.False(answer["Success"]!.Value<bool>(), answer.ToString());
            Assert.Equal("Worker exit code: 1", answer["Message"]!.ToString());
        }
    }

    [Fact]
    public async Task A_verified_sale_that_is_not_an_order_needs_no_target_document()
    {
        var answer = await driver.Send("ProcessVerifiedSale", XlSettings(new { DocumentId = 7, DocumentReferenceType = "Wz" }));

        Assert.True(answer["Success"]!.Value<bool>(), answer.ToString());
        Assert.True(JObject.Parse(answer["Data"]!.ToString())["Success"]!.Value<bool>());
    }

    [Theory]
    [InlineData("GetStockItemsForExport", "{\"ExportProducts\":true}")]
    [InlineData("GetSalesForExport", "{\"ExportWz\":true,\"MaxResults\":10}")]
    [InlineData("GetPurchasesForExport", "{\"ImportPzWithSendToWmsFlagAsPurchase\":true,\"MaxResults\":10}")]
    [InlineData("UpdateSaleState", "{\"DocumentId\":1,\"DocumentReferenceType\":\"Wz\"}")]
    [InlineData("UpdatePurchaseState", "{\"DocumentId\":1,\"DocumentReferenceType\":\"Pz\"}")]
    [InlineData("ProcessReconciledPurchase", "{\"DocumentId\":1,\"DocumentReferenceType\":\"Pm\"}")]
    [InlineData("ProcessVerifiedSale", "{\"DocumentId\":1,\"DocumentReferenceType\":\"Zs\",\"SaleProducts\":[]}")]
    [InlineData("ProcessImportedParcels", "{\"DocumentId\":1,\"DocumentReferenceType\":\"Wz\"}")]
    [InlineData("CreateMMDocument", "{\"SourceWarehouseSymbol\":\"MAG\",\"DestinationWarehouseSymbol\":\"MAG2\",\"Positions\":[]}")]
    [InlineData("CreateRwPwDocument", "{\"DocumentType\":\"Income\",\"WarehousesSymbols\":[\"MAG\"],\"Positions\":[]}")]
    public async Task A_job_that_reads_the_database_first_fails_with_the_connection_error(string command, string job)
    {
        var commands = new EasyStorageContainerConfiguration().CreateContainer().Get<WorkerCommandService>();

        await Assert.ThrowsAsync<SqlException>(() => commands.Run(command, JsonConvert.SerializeObject(XlSettings(JObject.Parse(job)))));
    }

    [Fact]
    public async Task A_stock_export_of_neither_products_nor_sets_reads_nothing()
    {
        var commands = new EasyStorageContainerConfiguration().CreateContainer().Get<WorkerCommandService>();

        var result = await commands.Run("GetStockItemsForExport", JsonConvert.SerializeObject(XlSettings(new { ExportProducts = false, ExportProductsSets = false })));

        Assert.Empty((List<IImportEntity<StockItemImportEntityReference>>)result);
    }

    [Fact]
    public async Task Only_a_PM_with_a_reconciliation_date_to_set_writes_the_date_after_the_state()
    {
        var stateUpdate = new StateUpdate();
        var transactions = new Transactions();
        var service = new UpdatePurchaseStateService(stateUpdate, new WarehouseDocumentUpdateDbService(), transactions);
        XLUpdatePurchaseStateSettings Settings(string type, DateTime? date) => new()
        {
            ConnectionString = UnreachableDatabase(), DocumentId = 3, DocumentReferenceType = type, EsPurchaseState = PurchaseState.Completed,
            SetPmDocumentReconciliationDate = true, PurchaseReconciliationDateUtc = date
        };

        Assert.True(await service.UpdateStateFromSql(Settings("Pz", DateTime.UtcNow)));
        Assert.True(await service.UpdateStateFromSql(Settings("Pm", null)));
        await Assert.ThrowsAsync<SqlException>(() => service.UpdateStateFromSql(Settings("Pm", DateTime.UtcNow)));

        Assert.Equal(3, stateUpdate.Calls);
        Assert.Equal(2, transactions.Completed);
    }

    [Fact]
    public void Document_kinds_map_to_the_reference_types_the_state_updates_look_up()
    {
        var metadata = new DocumentMetadataService();

        Assert.Equal("Pz", metadata.GetDocumentReferenceType(XlEntityTypeEnum.DOCUMENT_PZI));
        Assert.Equal("Pz", metadata.GetDocumentReferenceType(XlEntityTypeEnum.DOCUMENT_PZKOR));
        Assert.Equal("Zs", metadata.GetDocumentReferenceType(XlEntityTypeEnum.DOCUMENT_ZS_ALTERNATIVE_TYPE));
        Assert.Equal("Pm", metadata.GetDocumentReferenceType(XlEntityTypeEnum.DOCUMENT_PM));
        Assert.Throws<ArgumentOutOfRangeException>(() => metadata.GetDocumentReferenceType(XlEntityTypeEnum.DOCUMENT_PW));
        Assert.Equal("xl-zs", metadata.GetDocumentSourceType(XlEntityTypeEnum.DOCUMENT_ZS_ALTERNATIVE_TYPE));
        Assert.Equal("xl", metadata.GetDocumentSourceType(XlEntityTypeEnum.DOCUMENT_FS));
        Assert.Throws<ArgumentOutOfRangeException>(() => metadata.GetDocumentSourceType(XlEntityTypeEnum.DOCUMENT_PW));
    }

    private class StateUpdate : IPurchaseUpdateDbService
    {
        public int Calls { get; private set; }

        public Task<bool> UpdateESState(string connectionString, int purchaseDocumentId, string documentReferenceType, string esPurchaseNumber,
            PurchaseState esPurchaseState, string wmsActionText, string wmsNumberText, string wmsStateText)
        {
            Calls++;
            return Task.FromResult(true);
        }
    }

    private class Transactions : ITransactionScopeService, ITransactionScope
    {
        public int Completed { get; private set; }
        public ITransactionScope CreateReadCommitted(bool requireNew = false) => this;
        public ITransactionScope CreateReadUncommitted(bool requireNew = false) => this;
        public ITransactionScope Supress() => this;
        public void Complete() => Completed++;
        public void Dispose() { }
    }
}
