using System.Diagnostics;
using System.IO.Pipes;
using EasyStorage.Common.Infrastructure.Application;
using EasyStorage.Tests.Driver;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EasyStorage.Tests.Workers;

/// <summary>
/// The Navireo worker's jobs, through the driver (started once for these tests) as the stand-in server sends
/// them, on a SQL Server stand-in that each test starts with the rows below, or run directly as the driver runs
/// the worker. Sfera is the stand-in in stubs/InsERT.Navireo, working on the same database.
/// </summary>
public class NavireoWorkerTests(NavireoWorkerTests.NavireoDriver driver) : IClassFixture<NavireoWorkerTests.NavireoDriver>
{
    // Own fields of the documents: the WMS action (the sl_Tresc id of "send" or "in WMS"), number and state.
    // MM 1, WZ 2, ZK 3 and RW 4 are to be sent, WZ 5 is already in the WMS; PZ 6 and ZD 7 are to be received.
    // Product 102 is a bundle, 103 a service, 104 is blocked.
    private const string Rows = """
        INSERT INTO pd_Uzytkownik VALUES (3, 'Kowalski');
        INSERT INTO sl_Magazyn VALUES (1, 'MAG', 'Magazyn główny'), (2, 'WMS', 'Magazyn WMS');
        INSERT INTO sl_Tresc VALUES (5, 'Wyślij do WMS'), (6, 'wms-in');
        INSERT INTO sl_Panstwo VALUES (1, 'PL'), (2, 'DE');
        INSERT INTO kh__Kontrahent VALUES (10, 'HURT'), (11, 'SKLEP');
        INSERT INTO adr__Ewid VALUES (10, 1, 'Hurtownia Napojów', 'Polna 5', 'Warszawa', '00-001', '5250000000', 1),
            (11, 1, 'Sklep Berlin', 'Hauptstraße 12', 'Berlin', '10115', 'DE123', 2);
        INSERT INTO pw_Pole VALUES (-27, 'Akcja WMS', 'pwd_Liczba1'), (-4, 'Akcja WMS', 'pwd_Liczba1'), (-8, 'Akcja WMS', 'pwd_Liczba1'),
            (-6, 'Akcja WMS', 'pwd_Liczba1'), (-3, 'Akcja WMS', 'pwd_Liczba1'), (-7, 'Akcja WMS', 'pwd_Liczba1'), (-4, 'Numer WMS', 'pwd_Tekst1'),
            (-4, 'Stan WMS', 'pwd_Tekst2'), (-3, 'Numer WMS', 'pwd_Tekst1'), (-3, 'Stan WMS', 'pwd_Tekst2');
        INSERT INTO sl_GrupaTw VALUES (1, 'Napoje');
        INSERT INTO tw__Towar VALUES (100, 'WODA', 'Woda 1,5 l', '5900000000001', 'Woda źródlana', 1.5, 'SZT', 1, 10, 1, 0),
            (101, 'SOK', 'Sok 1 l', '5900000000002', NULL, 1, 'szt', 1, NULL, 1, 0), (102, 'ZESTAW', 'Zestaw napojów', '5900000000003', NULL, 0, 'kpl', 1, NULL, 8, 0),
            (103, 'TRANSPORT', 'Transport', NULL, NULL, 0, 'szt', NULL, NULL, 2, 0), (104, 'STARY', 'Wycofany', '5900000000005', NULL, 0, 'szt', 1, NULL, 1, 1);
        INSERT INTO tw_KodKreskowy VALUES (100, '5900000000011');
        INSERT INTO tw_Stan VALUES (100, 1, 50), (101, 1, 3);
        INSERT INTO dok__Dokument (dok_Id, dok_Typ, dok_NrPelny, dok_DataMag, dok_Uwagi, dok_MagId, dok_OdbiorcaId, dok_PlatnikId, dok_Wystawil)
            VALUES (1, 9, 'MM 1/2020', '2020-12-01 08:00:00', NULL, 1, 2, NULL, NULL), (2, 11, 'WZ 1/2020', '2020-12-01 09:00:00', 'Pilne', 1, 11, 10, 'Jan Kowalski'),
            (3, 16, 'ZK 1/2020', '2020-12-01 10:00:00', NULL, 1, 11, 11, NULL), (4, 13, 'RW 1/2020', '2020-12-01 11:00:00', NULL, 1, NULL, NULL, NULL),
            (5, 11, 'WZ 2/2020', '2020-12-01 12:00:00', NULL, 1, 11, 11, NULL), (6, 10, 'PZ 1/2020', '2020-12-02 08:00:00', 'Dostawa', 1, NULL, 10, NULL),
            (7, 15, 'ZD 1/2020', '2020-12-02 09:00:00', NULL, 1, NULL, 10, NULL);
        INSERT INTO dok_Pozycja VALUES (NULL, 1, 100, 5), (NULL, 2, 101, 2), (NULL, 2, 102, 1), (3, NULL, 100, 4), (NULL, 4, 100, 1), (NULL, 5, 100, 1),
            (NULL, 6, 100, 12), (7, NULL, 101, 24);
        INSERT INTO pw_Dane (pwd_IdObiektu, pwd_Liczba1) VALUES (1, 5), (2, 5), (3, 5), (4, 5), (5, 6), (6, 5), (7, 5);
        """;

    /// <summary>
    /// xUnit builds one fixture for the whole class and disposes it after the last test, so every
    /// test talks to the same running driver.
    /// </summary>
    public sealed class NavireoDriver : IDisposable
    {
        /// <summary>
        /// The initializer starts the driver as the fixture is built, before any test runs.
        /// </summary>
        public DriverProcesses Processes { get; } =
            WorkerDriver.Start("navireo", ApplicationType.IntegrationDesktopWorkerNavireo, "EasyStorage.Integration.Desktop.Worker.Navireo");

        public void Dispose() => Processes.Dispose();
    }

    /// <summary>
    /// Nothing listens on a port that was just found free, so the connection fails; Connect
    /// Timeout=1 keeps that failure to about a second.
    /// </summary>
    private static string UnreachableDatabase() =>
        $"Server=127.0.0.1,{DriverProcesses.FreePort()};Database=navireo;User Id=sa;Password=none;Connect Timeout=1";

    private Task<JToken> Data(string command, object settings) => driver.Processes.Data(command, settings);

    /// <summary>
    /// "Akcja WMS" matches the pw_Pole name of the action field and "Wyślij do WMS" matches
    /// sl_Tresc row 5. A MaxResults of 10 is above the four sales to be sent, so no sale is cut
    /// off.
    /// </summary>
    private static object SalesExport(SqlServerStandIn database) => new
    {
        database.ConnectionString, ExportMm = true, ExportWz = true, ExportZk = true, ExportRw = true, WmsActionText = "Akcja WMS", SendToWmsText = "Wyślij do WMS",
        MaxResults = 10
    };

    private static object PurchasesExport(SqlServerStandIn database) => new
    {
        database.ConnectionString, ExportPzDocuments = true, ExportZdDocuments = true, WmsActionText = "Akcja WMS", SendToWmsText = "Wyślij do WMS", MaxResults = 10
    };

    /// <summary>
    /// The answer is read raw through ProcessMessage, and WorkerDriver.AssertDatabaseUnreachable
    /// checks the database part before returning the check object.
    /// </summary>
    [Fact]
    public async Task CheckConnection_reports_the_unreachable_database_and_Sfera_apart()
    {
        var answer = await driver.Processes.ProcessMessage("CheckConnection",
            new { ConnectionString = UnreachableDatabase(), ApplicationUserLogin = "Operator", ApplicationUserPassword = "secret" });

        var check = WorkerDriver.AssertDatabaseUnreachable(answer);
        // The Sfera session looks the operator up in the database before it logs in.
        Assert.False(check["ApiConnectionSuccess"]!.Value<bool>());
        // The API check fails with the SQL client's own exception type, because its operator
        // lookup needs the same unreachable database.
        Assert.StartsWith("Microsoft.Data.SqlClient.SqlException - ", check["ApiConnectionExceptionMessage"]!.ToString());
    }

    [Fact]
    public async Task CheckConnection_opens_the_database_and_logs_in_to_Sfera_as_the_operator_of_the_login()
    {
        using var database = new SqlServerStandIn("navireo", Rows);

        // The first login exists in pd_Uzytkownik and the second does not, so only the first can
        // pass the API login.
        var check = await Data("CheckConnection", new { database.ConnectionString, ApplicationUserLogin = "Kowalski", ApplicationUserPassword = "" });
        var stranger = await Data("CheckConnection", new { database.ConnectionString, ApplicationUserLogin = "Nowak", ApplicationUserPassword = "" });

        Assert.True(check["DbConnectionSuccess"]!.Value<bool>() && check["ApiConnectionSuccess"]!.Value<bool>(), check.ToString());
        Assert.False(stranger["ApiConnectionSuccess"]!.Value<bool>());
        // The lookup of the missing login fails with a message that names operator '0'.
        Assert.Contains("no operator '0'", stranger["ApiConnectionExceptionMessage"]!.ToString());
    }

    /// <summary>
    /// With no Export flag set, no document kind is asked for, so a connection string that could
    /// never open still gives exit code 0 and an empty JSON array.
    /// </summary>
    [Fact]
    public async Task An_export_of_no_document_kinds_answers_an_empty_list_without_the_database()
    {
        var sales = await RunWorker("GetSalesForExport", new { ConnectionString = UnreachableDatabase(), MaxResults = 10 });
        var purchases = await RunWorker("GetPurchasesForExport", new { ConnectionString = UnreachableDatabase(), MaxResults = 10 });

        Assert.Equal((0, "[]"), (sales.ExitCode, sales.Answer));
        Assert.Equal((0, "[]"), (purchases.ExitCode, purchases.Answer));
    }

    [Fact]
    public async Task GetSalesForExport_answers_each_kind_marked_to_send_with_its_lines_and_parties()
    {
        using var database = new SqlServerStandIn("navireo", Rows);

        // Each item of the answer wraps the sale in "Entity"; only that part is compared.
        var sales = (await Data("GetSalesForExport", SalesExport(database))).Select(s => s["Entity"]!).ToList();

        // WZ 2/2020 is missing because its action is 6 ("in WMS"), not 5. The other four come back
        // in document id order.
        Assert.Equal(["MM 1/2020", "WZ 1/2020", "ZK 1/2020", "RW 1/2020"], sales.Select(s => s["SaleNumber"]!.ToString()));
        var wz = sales[1];
        Assert.Equal("Jan Kowalski", wz["ResponsiblePerson"]!.ToString());
        // The invoice party comes from payer 10 (Polish address) and the shipping party from
        // recipient 11 (German address), so the two are told apart by name, country and street.
        Assert.Equal(["Hurtownia Napojów", "PL", "Polna 5", "Sklep Berlin", "DE", "Hauptstraße 12"],
            new[] { wz["_invoiceCustomer"]!["InvoiceCompanyName"], wz["_invoiceCustomer"]!["InvoiceAddressCountryIsoCode"], wz["_invoiceCustomer"]!["InvoiceAddressStreet"],
                wz["_shippingCustomer"]!["ShippingCompanyName"], wz["_shippingCustomer"]!["ShippingAddressCountryIsoCode"], wz["_shippingCustomer"]!["ShippingAddressStreet"] }
                .Select(v => v!.ToString()));
        // The line order in the answer is not checked, so the references are sorted before
        // comparing.
        Assert.Equal(["101:2", "102:1"], wz["SaleStockItems"]!.Select(i => $"{i["Reference"]}:{i["Quantity"]}").Order());
        // The ZK's only line is seeded in the first id column of dok_Pozycja rather than the
        // second, and it still comes back as product 100, quantity 4.
        Assert.Equal("100:4", sales[2]["SaleStockItems"]!.Select(i => $"{i["Reference"]}:{i["Quantity"]}").Single());
    }

    [Fact]
    public async Task UpdateSaleState_writes_the_WMS_fields_through_Sfera_and_the_sale_leaves_the_export()
    {
        using var database = new SqlServerStandIn("navireo", Rows);

        // The answer is a single boolean. The login and the field names are those seeded in
        // pd_Uzytkownik and pw_Pole.
        Assert.True((await Data("UpdateSaleState", new
        {
            database.ConnectionString, SaleDocumentId = 2, EsSaleNumber = "S/7", EsSaleState = 1, OperatorLogin = "Kowalski", OperatorPassword = "",
            WmsActionText = "Akcja WMS", WmsNumberText = "Numer WMS", WmsStateText = "Stan WMS"
        })).Value<bool>());

        var fields = Assert.Single(await database.Query<(int, string, string)>("SELECT pwd_Liczba1, pwd_Tekst1, pwd_Tekst2 FROM pw_Dane WHERE pwd_IdObiektu = @id", new { id = 2 }));
        // The action is now 6, the "in WMS" entry of sl_Tresc, and the WMS number is the
        // EsSaleNumber that was sent.
        Assert.Equal((6, "S/7"), (fields.Item1, fields.Item2));
        // Only the presence of the state text is checked, not what it says.
        Assert.False(string.IsNullOrEmpty(fields.Item3));
        // With the action changed from 5 to 6, the same export that listed WZ 1/2020 before leaves
        // it out.
        Assert.DoesNotContain(await Data("GetSalesForExport", SalesExport(database)), s => s["Entity"]!["SaleNumber"]!.ToString() == "WZ 1/2020");
    }

    [Fact]
    public async Task GetPurchasesForExport_answers_the_receipts_and_orders_marked_to_send_with_their_lines()
    {
        using var database = new SqlServerStandIn("navireo", Rows);

        var purchases = (await Data("GetPurchasesForExport", PurchasesExport(database))).Select(p => p["Entity"]!).ToList();

        // Each purchase is flattened to number, reference type, and the product and quantity of
        // its one line. Single() also makes sure each document has exactly one line.
        Assert.Equal(["PZ 1/2020:pz:100:12", "ZD 1/2020:zd:101:24"], purchases.Select(p =>
            $"{p["PurchaseNumber"]}:{p["PurchaseImportEntityReference"]!["ReferenceType"]}:{p["_purchaseStockItems"]!.Single()["Reference"]}:{p["_purchaseStockItems"]!.Single()["Quantity"]}"));
        // Supplier 10 is the payer of PZ 1/2020; its name comes from adr__Ewid and the comment
        // from dok_Uwagi.
        Assert.Equal(("10", "Hurtownia Napojów", "Dostawa"),
            (purchases[0]["SupplierReference"]!.ToString(), purchases[0]["_supplier"]!["Name"]!.ToString(), purchases[0]["Comment"]!.ToString()));
    }

    [Fact]
    public async Task UpdatePurchaseState_writes_the_WMS_fields_through_Sfera_and_the_receipt_leaves_the_export()
    {
        using var database = new SqlServerStandIn("navireo", Rows);

        // DocumentReferenceType "pz" matches the ReferenceType that the purchase export gives
        // receipts.
        Assert.True((await Data("UpdatePurchaseState", new
        {
            database.ConnectionString, DocumentId = 6, DocumentReferenceType = "pz", EsPurchaseNumber = "D/7", EsPurchaseState = 1, OperatorLogin = "Kowalski",
            OperatorPassword = "", WmsActionText = "Akcja WMS", WmsNumberText = "Numer WMS", WmsStateText = "Stan WMS"
        })).Value<bool>());

        Assert.Equal((6, "D/7"), Assert.Single(await database.Query<(int, string)>("SELECT pwd_Liczba1, pwd_Tekst1 FROM pw_Dane WHERE pwd_IdObiektu = @id", new { id = 6 })));
        // Only the order remains, because the receipt's action is no longer 5.
        Assert.Equal(["ZD 1/2020"], (await Data("GetPurchasesForExport", PurchasesExport(database))).Select(p => p["Entity"]!["PurchaseNumber"]!.ToString()));
    }

    [Fact]
    public async Task GetStockItemForExport_answers_the_product_with_its_producer_group_and_barcodes()
    {
        using var database = new SqlServerStandIn("navireo", Rows);

        var product = await Data("GetStockItemForExport", new { database.ConnectionString, ProductId = 100 });

        // Weight 1.5 comes back as "1500", and unit "SZT" comes back in lower case. Producer 10
        // gives both the contractor code and the name from adr__Ewid. The one additional barcode
        // comes from tw_KodKreskowy, not the main barcode column of tw__Towar.
        Assert.Equal(["WODA", "Woda źródlana", "HURT", "Hurtownia Napojów", "1500", "szt", "Napoje", "5900000000011"],
            new[] { "Code", "Description", "ProducerCode", "ProducerName", "Weight", "MeasurementUnitSymbol", "ProductGroupName" }
                .Select(p => product[p]!.ToString()).Append(product["AdditionalBarcode"]!.Single()["Barcode"]!.ToString()));
    }

    [Fact]
    public async Task GetStockItemsForExport_answers_the_products_and_bundles_after_the_last_imported_one()
    {
        using var database = new SqlServerStandIn("navireo", Rows);

        // LastImportedProductId 100 skips product 100 and everything before it.
        var products = await Data("GetStockItemsForExport", new { database.ConnectionString, PageNumber = 0, PageSize = 10, LastImportedProductId = 100 });

        // Products 103 (a service) and 104 (blocked) fall after 100 but are left out, so only the
        // product and the bundle remain.
        Assert.Equal(["101", "102"], products.Select(p => p["ProductId"]!.ToString()));
    }

    [Fact]
    public async Task CreateMMDocument_moves_what_the_source_warehouse_holds_through_Sfera_and_creates_the_category()
    {
        using var database = new SqlServerStandIn("navireo", Rows);

        // Warehouse MAG holds 50 of product 100 and 3 of 101, and 102 has no tw_Stan row. The
        // three positions ask for more than the stock allows in two of these cases.
        var result = await Data("CreateMMDocument", new
        {
            database.ConnectionString, OperatorLogin = "Kowalski", OperatorPassword = "", SourceWarehouseSymbol = "MAG", DestinationWarehouseSymbol = "WMS",
            Comment = "Do WMS", DocumentCategoryName = "Przesunięcia WMS",
            Positions = new[] { new { ProductId = 100, Quantity = 10 }, new { ProductId = 101, Quantity = 5 }, new { ProductId = 102, Quantity = 1 } }
        });

        // The number uses the current year, so the seeded MM 1/2020 does not take number 1 when
        // the year differs.
        var number = $"MM 1/{DateTime.Now.Year}";
        Assert.Equal(number, result["DocumentNumber"]!.ToString());
        // Each position moves as much as the stock allows: 100 moves all 10 of its 50, 101 moves
        // only the 3 it has of the 5 asked, and 102 moves 0.
        Assert.Equal(["100:10", "101:3", "102:0"], result["CreateDocumentPositionsResult"]!.Select(p => $"{p["ProductReference"]}:{p["ProductQuantityMoved"]}"));
        // The new document stores warehouse 1 (MAG) as dok_MagId and warehouse 2 (WMS) as
        // dok_OdbiorcaId.
        Assert.Equal(("Do WMS", "Kowalski", 1, 2), Assert.Single(await database.Query<(string, string, int, int)>(
            "SELECT dok_Uwagi, dok_Wystawil, dok_MagId, dok_OdbiorcaId FROM dok__Dokument WHERE dok_NrPelny = @number", new { number })));
        // The stock is traced per warehouse: MAG keeps 50−10=40 of 100 and 3−3=0 of 101, and WMS
        // gains 10 and 3. Sorting removes any dependence on row order.
        Assert.Equal(["1:100:40", "1:101:0", "2:100:10", "2:101:3"],
            (await database.Query<(int, int, decimal)>("SELECT st_MagId, st_TowId, st_Stan FROM tw_Stan")).Select(s => $"{s.Item1}:{s.Item2}:{s.Item3:0}").Order());
        // The category named in DocumentCategoryName did not exist before, so exactly one row must
        // now exist.
        Assert.Single(await database.Query<int>("SELECT kat_Id FROM sl_Kategoria WHERE kat_Nazwa = @name AND kat_Typ = 2", new { name = "Przesunięcia WMS" }));
    }

    /// <summary>
    /// Runs the built worker as the driver does: the command in its arguments, the settings as one line on one
    /// pipe, the answer as one line on the other.
    /// </summary>
    private static async Task<(int ExitCode, string? Answer, string Error)> RunWorker(string command, object settings)
    {
        var program = Path.Combine(DriverProcesses.BuildOutput("EasyStorage.Integration.Desktop.Worker.Navireo"), "easystorage.integration.desktop.worker.navireo");
        // The worker writes its answer into this pipe and the test reads it.
        using var fromWorker = new AnonymousPipeServerStream(PipeDirection.In, HandleInheritability.Inheritable);
        // The test writes the settings into this pipe and the worker reads them.
        using var toWorker = new AnonymousPipeServerStream(PipeDirection.Out, HandleInheritability.Inheritable);
        var startInfo = new ProcessStartInfo(OperatingSystem.IsWindows() ? program + ".exe" : program) { RedirectStandardError = true };
        // The two client handles go to the child as strings; Inheritable makes them valid in the
        // child process.
        foreach (var argument in new[] { Guid.NewGuid().ToString(), "tests", "Tenant of the tests", command, "pipe",
                     fromWorker.GetClientHandleAsString(), toWorker.GetClientHandleAsString() })
            startInfo.ArgumentList.Add(argument);

        using var process = Process.Start(startInfo)!;
        // After the start, the child holds the client ends. Closing the parent's copies lets a
        // read see end-of-stream when the worker exits without answering, instead of waiting
        // forever.
        fromWorker.DisposeLocalCopyOfClientHandle();
        toWorker.DisposeLocalCopyOfClientHandle();
        // Standard error is read from the start, so a worker that writes a lot to it cannot block
        // on a full buffer while the test waits on the pipe.
        var error = process.StandardError.ReadToEndAsync();

        // AutoFlush sends the line at once, and disposing the writer closes the pipe, so the
        // worker also sees the end of its input.
        await using (var writer = new StreamWriter(toWorker) { AutoFlush = true })
            await writer.WriteLineAsync(JsonConvert.SerializeObject(settings));
        // Only the first line is the answer; a worker that exits without writing gives null.
        var answer = await new StreamReader(fromWorker).ReadLineAsync();
        // The exit code can be read only after the process has exited, so this wait comes first.
        await process.WaitForExitAsync();

        return (process.ExitCode, answer, await error);
    }
}
