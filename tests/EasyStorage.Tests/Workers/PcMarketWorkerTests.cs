/*
 * Runs the PcMarket worker through the driver against a SqlServerStandIn database seeded with
 * Rows. Each test checks a command's answer and, where the command writes, the rows it leaves
 * behind. The class fixture starts one DriverProcesses for all tests, but each test makes its own
 * database, so writes in one test never reach another. Data asserts Success and parses the
 * answer's Data JSON, while ProcessMessage returns the raw answer for the failure cases. Export
 * holds the settings that the export tests share and that the check after an update reuses.
 */
using EasyStorage.Common.Infrastructure.Application;
using EasyStorage.Tests.Driver;
using Newtonsoft.Json.Linq;

namespace EasyStorage.Tests.Workers;

/// <summary>
/// The stand-in server offers the built PcMarket worker; the driver, started once for these tests, installs it
/// and starts it for each command, on a SQL Server stand-in that each test starts with the rows below.
/// </summary>
public class PcMarketWorkerTests(PcMarketWorkerTests.PcMarketDriver driver) : IClassFixture<PcMarketWorkerTests.PcMarketDriver>
{
    /// <summary>
    /// This is compared with the TekstDok text of kind 71, where kind 17 holds the comment and kind
    /// 73 the WMS number. Purchase 1 stores the text in lower case and is still exported, so the
    /// match ignores case.
    /// </summary>
    private const string SendToWms = "Wyślij do WMS";

    // Purchase 1 is to be sent, with two lines and a supplier; purchase 2 already has its WMS number; purchase 4
    // holds only a product of an ignored group; sale 3 goes to one customer and is paid by another.
    private const string Rows = """
        INSERT INTO Kraj VALUES (1, 'PL', 'Polska'), (2, 'DE', 'Niemcy');
        INSERT INTO Kontrahent VALUES (10, 'Hurtownia Napojów', 'Polna', '5', '00-001', 'Warszawa', '221234567', '5250000000', 1),
            (11, 'Sklep Berlin', 'Hauptstraße', '12', '10115', 'Berlin', '+4930123', 'DE123', 2);
        INSERT INTO Asort VALUES (1, 'Napoje'), (2, 'Opakowania');
        INSERT INTO Towar VALUES (100, '5900000000001', 'Woda', 1, 0, 1), (101, '5900000000002', 'Sok', 1, 0, 1),
            (102, '5900000000003', 'Skrzynka', 2, 0, 1);
        INSERT INTO Dok VALUES (1, 2, 'PZ 1/2026', '2026-12-01 10:00:00', 3), (2, 2, 'PZ 2/2026', '2026-12-02 10:00:00', 3),
            (3, 5, 'WZ 1/2026', '2026-12-03 11:30:00', 3), (4, 2, 'PZ 3/2026', '2026-12-04 10:00:00', 3);
        INSERT INTO TekstDok VALUES (1, 71, 'wyślij do wms'), (1, 17, 'Dostawa poranna'), (2, 71, 'Wyślij do WMS'), (2, 73, 'D/1'),
            (3, 71, 'Wyślij do WMS'), (4, 71, 'Wyślij do WMS');
        INSERT INTO DokKontr VALUES (1, 10), (2, 10), (3, 11), (4, 10);
        INSERT INTO DokDodKth VALUES (3, 1, 10);
        INSERT INTO PozDok VALUES (1, 100, 12), (1, 101, 6), (2, 100, 1), (3, 101, 2), (4, 102, 5);
        """;

    /// <summary>
    /// xUnit creates this once for the whole class and disposes it after the last test, which stops
    /// the driver processes.
    /// </summary>
    public sealed class PcMarketDriver : IDisposable
    {
        public DriverProcesses Processes { get; } =
            WorkerDriver.Start("pcmarket", ApplicationType.IntegrationDesktopWorkerPcMarket, "EasyStorage.Integration.Desktop.Worker.PcMarket");

        public void Dispose() => Processes.Dispose();
    }

    private Task<JToken> Data(string command, object settings) => driver.Processes.Data(command, settings);

    /// <summary>
    /// Ignoring the group named Opakowania is what drops purchase 4, whose only line is product 102
    /// of that group.
    /// </summary>
    private static object Export(SqlServerStandIn database) =>
        new { database.ConnectionString, SendToWmsText = SendToWms, ImportProductsGroupsToIgnore = new[] { "Opakowania" }, MaxResults = 10 };

    [Fact]
    public async Task CheckConnection_reports_the_unreachable_database()
    {
        // Nothing listens on the port FreePort gives, so the connection fails and Connect Timeout
        // caps the wait at 5 seconds. The raw answer is passed on because the check itself must
        // still come back as a success.
        var answer = await driver.Processes.ProcessMessage("CheckConnection",
            new { ConnectionString = $"Server=127.0.0.1,{DriverProcesses.FreePort()};Database=pcmarket;User Id=sa;Password=none;Connect Timeout=5" });

        WorkerDriver.AssertDatabaseUnreachable(answer);
    }

    [Fact]
    public async Task CheckConnection_opens_the_database()
    {
        using var database = new SqlServerStandIn("pcmarket", Rows);

        // The worker reports the database result inside a successful answer, and Data has already
        // asserted that success.
        var check = await Data("CheckConnection", new { database.ConnectionString });

        Assert.True(check["DbConnectionSuccess"]!.Value<bool>(), check.ToString());
    }

    [Fact]
    public async Task GetPurchasesForExport_answers_the_purchases_marked_to_send_with_their_lines_and_supplier()
    {
        using var database = new SqlServerStandIn("pcmarket", Rows);

        var purchases = await Data("GetPurchasesForExport", Export(database));

        // Single proves that purchases 2 and 4 are left out, and so is Dok 3, which is a WZ rather
        // than a PZ. Each item wraps its purchase in Entity.
        var purchase = Assert.Single(purchases)["Entity"]!;
        Assert.Equal("1", purchase["PurchaseImportEntityReference"]!["Reference"]!.ToString());
        Assert.Equal("PZ 1/2026", purchase["PurchaseNumber"]!.ToString());
        Assert.Equal("Dostawa poranna", purchase["Comment"]!.ToString());
        var supplier = purchase["_supplier"]!;
        // The country code is looked up in Kraj through the contractor's country id 1, and the
        // street is the street and house number joined with a space.
        Assert.Equal(["10", "Hurtownia Napojów", "PL", "Polna 5", "00-001", "Warszawa", "221234567", "5250000000"],
            new[] { "Reference", "Name", "CountryCode", "Street", "PostCode", "City", "PhoneNumber", "TaxId" }.Select(p => supplier[p]!.ToString()));
        // The warehouse reference is the last column of the Dok row.
        Assert.Equal("3", Assert.Single(purchase["RelatedWarehouses"]!)["Reference"]!.ToString());
        // Order makes the check independent of the order in which the worker lists the lines.
        Assert.Equal(["100:5900000000001:12", "101:5900000000002:6"],
            purchase["_purchaseStockItems"]!.Select(p => $"{p["Reference"]}:{p["Barcode"]}:{p["Quantity"]}").Order());

        // With a send text that no document carries and no ignored groups, nothing comes back, so
        // the text alone decides, even for purchase 4.
        var otherText = await Data("GetPurchasesForExport", new { database.ConnectionString, SendToWmsText = "Inny", ImportProductsGroupsToIgnore = Array.Empty<string>(), MaxResults = 10 });
        Assert.Empty(otherText);
    }

    [Fact]
    public async Task UpdatePurchaseState_writes_the_state_first_and_updates_it_after()
    {
        using var database = new SqlServerStandIn("pcmarket", Rows);

        // State 0 first adds the number and state fields to document 1, and the second call, with
        // state 1, must change them in place.
        Assert.True((await Data("UpdatePurchaseState", new { database.ConnectionString, PurchaseDocumentId = 1, EsPurchaseNumber = "D/7", EsPurchaseState = 0 })).Value<bool>());
        Assert.True((await Data("UpdatePurchaseState", new { database.ConnectionString, PurchaseDocumentId = 1, EsPurchaseNumber = "D/8", EsPurchaseState = 1 })).Value<bool>());

        // ToDictionary would throw if the second call had added a duplicate row of the same kind.
        var fields = (await database.Query<(int Znaczenie, string Tekst)>("SELECT Znaczenie, Tekst FROM dbo.TekstDok WHERE DokId = @id AND Znaczenie > 70", new { id = 1 }))
            .ToDictionary(f => f.Znaczenie, f => f.Tekst);
        // The send field of kind 71 plus the number of kind 73 and one state row make 3.
        Assert.Equal(3, fields.Count);
        Assert.Equal("D/8", fields[73]);
        // The send field no longer holds the send text, which is why the next line finds nothing
        // to export.
        Assert.NotEqual(SendToWms, fields[71], StringComparer.OrdinalIgnoreCase);
        Assert.Empty(await Data("GetPurchasesForExport", Export(database)));
    }

    [Fact]
    public async Task GetSalesForExport_answers_the_sales_marked_to_send_with_their_shipping_and_invoice_customers()
    {
        using var database = new SqlServerStandIn("pcmarket", Rows);

        var sales = await Data("GetSalesForExport", Export(database));

        // Single holds because Dok 3 is the only sale row.
        var sale = Assert.Single(sales)["Entity"]!;
        Assert.Equal("WZ 1/2026", sale["SaleNumber"]!.ToString());
        Assert.Equal(new DateTime(2026, 12, 3, 11, 30, 0), sale["SaleDate"]!.Value<DateTime>());
        // The invoice fields come from contractor 10 through DokDodKth and the shipping fields
        // from contractor 11 through DokKontr, both in the one _invoiceCustomer object.
        var customer = sale["_invoiceCustomer"]!;
        Assert.Equal(["10", "Hurtownia Napojów", "PL", "Polna 5", "Sklep Berlin", "DE", "Hauptstraße 12"],
            new[] { "Reference", "InvoiceCompanyName", "InvoiceAddressCountryIsoCode", "InvoiceAddressStreet", "ShippingCompanyName",
                "ShippingAddressCountryIsoCode", "ShippingAddressStreet" }.Select(p => customer[p]!.ToString()));
        var line = Assert.Single(sale["SaleStockItems"]!);
        // Code carries the product name, not its barcode.
        Assert.Equal("101:Sok:2", $"{line["Reference"]}:{line["Code"]}:{line["Quantity"]}");
    }

    [Fact]
    public async Task An_unknown_command_comes_back_as_the_drivers_error_answer()
    {
        // The worker exits with code 1 for a command it does not know, and the driver turns that
        // exit into a failed answer carrying this message.
        var answer = await driver.Processes.ProcessMessage("NoSuchCommand", new { });

        Assert.False(answer["Success"]!.Value<bool>());
        Assert.Equal("Worker exit code: 1", answer["Message"]!.ToString());
    }
}
