/*
 * Runs the XL worker's commands end to end and checks their JSON answers, plus a few rules checked
 * in-process without a worker. XlDriver is the class fixture, so every test in XlWorkerTests
 * shares one set of worker processes. Most tests create a SqlServerStandIn seeded with Rows, merge
 * their command settings over the common ones in XlSettings, send the command through the driver
 * and read the answer. Tests with no database use a connection string on a local free port, so the
 * connection fails quickly. The last tests build WorkerCommandService from the container, or
 * UpdatePurchaseStateService with two counting fakes, and call them directly.
 */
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
    /// <summary>
    /// Started by the property initializer, so the worker starts when xUnit creates this fixture.
    /// xUnit creates one fixture per test class, and that class's tests run one after another
    /// against the same processes.
    /// </summary>
    public DriverProcesses Processes { get; } =
        WorkerDriver.Start("xl", ApplicationType.IntegrationDesktopWorkerXl, "EasyStorage.Integration.Desktop.Worker.XL");

    /// <summary>
    /// Returns the whole answer envelope, Success and Message included, not just its data. Tests
    /// that check a failed or nested answer use this, while the others go through Data.
    /// </summary>
    public Task<JObject> Send(string command, object settings) =>
        Processes.ProcessMessage(command, settings);

    /// <summary>
    /// Stops the worker processes when xUnit disposes the fixture after the class's last test.
    /// </summary>
    public void Dispose() => Processes.Dispose();
}

/// <summary>
/// The XL worker's commands through the driver, each on a SQL Server stand-in that the test starts with the rows
/// below, and the rules that need no database.
/// </summary>
public class XlWorkerTests(XlDriver driver) : IClassFixture<XlDriver>
{
    /// <summary>
    /// Shared by both connection checks and the API command theory, which match it with Contains,
    /// so text around it may differ.
    /// </summary>
    private const string RefusedLogin = "Cannot login to XL. Login result code: 4. Details: The licence key server gave no licence.";

    // Documents 1 (WZ), 2 (FS of its own), 3 (MMW to MAG2), 4 (RW), 20 (ZS with a one-time address), 30 (WM) and
    // 40 (RLS) are marked to go to the WMS, WZ 5 is not; PZ 50, MMP 52 and PM 31 are purchases marked to go. Products:
    // 100 and 101 in the groups Napoje and Napoje/Soki, set 102 of 2 x 100 and 1 x 101, set 103 sent as a product by
    // its attribute, 104 archived.
    private const string Rows = """
        INSERT INTO AtrybutyKlasy VALUES (1, 'Akcja WMS'), (2, 'Numer WMS'), (3, 'Stan WMS'), (4, 'Zestaw jako towar'),
            (5, 'Numery przesyłek'), (6, 'Kategoria');
        INSERT INTO AtrybutyObiekty VALUES (1, 2001), (1, 2033), (1, 1603), (1, 1616), (1, 9472), (1, 1601), (1, 3584), (1, 1489),
            (1, 1490), (1, 1497), (1, 1604), (1, 1089), (2, 2001), (2, 1089), (3, 2001), (3, 1089), (4, 16), (5, 2001), (6, 1603), (6, 1616);
        INSERT INTO AtrybutyWartosci VALUES (1, 'Wyślij do WMS'), (1, 'wms-in');
        INSERT INTO Magazyny VALUES (1, 'MAG', 'Magazyn główny'), (2, 'MAG2', '');
        INSERT INTO OpeKarty VALUES (1, 1, 'ADMIN', 'Kowalski');
        INSERT INTO Serie VALUES (1, 'A');
        INSERT INTO KntKarty VALUES (10, 'HURT', 'Hurtownia Napojów', '', '', 'PL', 'Polna 5', 'Warszawa', '00-001', '5250000000', 1),
            (11, 'SKLEP', 'Sklep Berlin', '', '', 'DE', 'Hauptstraße 12', 'Berlin', '10115', 'DE123', 1);
        INSERT INTO KntAdresy VALUES (896, 10, 1, 'PACZKOMAT', 'Jan Nowak', '600100200', 'jan@example.com', 'PL', 'Leśna 1', 'Kraków',
            'KRA01A', '30-001', '');
        INSERT INTO TwrKarty VALUES (100, 1, 'WODA', 'Woda', '5900000000001', 'szt', 1.5, 'Kg', 10, 0, 0),
            (101, 1, 'SOK', 'Sok', '', 'szt', 500, 'Gram', 0, 0, 0), (102, 2, 'ZESTAW', 'Zestaw napojów', '5900000000009', 'szt', 0, 'Kg', 0, 0, 0),
            (103, 2, 'ZESTAW-T', 'Zestaw jako towar', '5900000000010', 'szt', 0, 'Kg', 0, 0, 0),
            (104, 1, 'STARY', 'Stary towar', '', 'szt', 0, 'Kg', 0, 1, 0);
        INSERT INTO TwrKody VALUES (100, '5900000000011'), (101, '5900000000002');
        INSERT INTO TwrOpisy VALUES (100, 'Woda źródlana');
        INSERT INTO TwrGrupy VALUES (-16, 1, 0, 'NAP', 'Napoje'), (-16, 2, 1, 'SOKI', 'Soki'), (16, 100, 1, 'WODA', 'Woda'), (16, 101, 2, 'SOK', 'Sok');
        INSERT INTO TwrZasoby VALUES (100, 1, 10), (100, 2, 3), (101, 1, 4);
        INSERT INTO RecNag VALUES (1, 102, 1), (2, 103, 1);
        INSERT INTO RecElem VALUES (1, 100, 2), (1, 101, 1), (2, 100, 6);
        INSERT INTO Atrybuty (Atr_ObiTyp, Atr_ObiNumer, Atr_AtkId, Atr_Wartosc) VALUES (16, 103, 4, ' Tak '), (2001, 1, 1, 'Wyślij do WMS'),
            (2033, 2, 1, 'Wyślij do WMS'), (1603, 3, 1, 'Wyślij do WMS'), (1616, 4, 1, 'Wyślij do WMS'), (960, 20, 1, 'Wyślij do WMS'),
            (1601, 30, 1, 'Wyślij do WMS'), (1089, 31, 1, 'Wyślij do WMS'), (3584, 40, 1, 'Wyślij do WMS'), (1489, 50, 1, 'Wyślij do WMS'),
            (1604, 52, 1, 'Wyślij do WMS');
        INSERT INTO TraNag VALUES
            (2001, 1, 1, 0, 2001, 0, 5, 2026, 0, '', 3, 0, 0, 1, 0, 10, 11, DateToTS('2026-12-03 11:30:00'), 'Kurier', 100, 23, 'PLN', 'Przelew'),
            (2033, 1, 2, 0, 2033, 0, 7, 2026, 0, 'A', 3, 0, 0, 1, 0, 10, NULL, DateToTS('2026-12-04 09:00:00'), '', 50, 11.5, 'PLN', 'Gotówka'),
            (1603, 1, 3, 0, 1603, 0, 1, 2026, 0, '', 3, 0, 0, 1, 2, NULL, NULL, DateToTS('2026-12-05 09:00:00'), '', 0, 0, 'PLN', ''),
            (1616, 1, 4, 0, 1616, 0, 1, 2026, 0, '', 3, 0, 0, 1, 0, NULL, NULL, DateToTS('2026-12-06 09:00:00'), '', 0, 0, 'PLN', ''),
            (2001, 1, 5, 0, 2001, 0, 6, 2026, 0, '', 3, 0, 0, 1, 0, 10, NULL, DateToTS('2026-12-07 09:00:00'), '', 0, 0, 'PLN', ''),
            (1489, 1, 50, 0, 1489, 0, 1, 2026, 0, '', 3, 0, 0, 1, 0, 10, NULL, DateToTS('2026-12-01 08:00:00'), '', 0, 0, 'PLN', ''),
            (1604, 1, 52, 0, 1604, 0, 2, 2026, 0, '', 1, 0, 0, 2, 1, NULL, NULL, DateToTS('2026-12-02 08:00:00'), '', 0, 0, 'PLN', '');
        INSERT INTO TraElem VALUES (1, 1, 100, 2), (1, 2, 103, 1), (2, 1, 101, 3), (3, 1, 100, 4), (4, 1, 101, 1), (5, 1, 100, 1),
            (50, 1, 100, 12), (50, 2, 102, 1), (52, 1, 101, 6);
        INSERT INTO TrNOpisy VALUES (1, 'Pilne');
        INSERT INTO ZamNag VALUES (960, 1, 20, 0, 1280, 3, 2026, 0, '', 3, 2001, DateToTS('2026-12-03 10:00:00'), 1, 10, 11, 10, 1, 'Paczkomat',
            'PLN', 'Pobranie');
        INSERT INTO ZamElem VALUES (20, 1, 100, 'WODA', 2, 3.5, 3);
        INSERT INTO ZamVat VALUES (20, 10), (20, 5.5);
        INSERT INTO ZamPlat VALUES (20, 'Pobranie');
        INSERT INTO MagNag VALUES (1601, 1, 30, 0, 1601, 0, 4, 2026, 0, '', 3, 1, 10, 0, DateToTS('2026-12-08 12:00:00')),
            (1089, 1, 31, 0, 1089, 0, 9, 2026, 0, '', 1, 1, 10, DateToTS('2026-12-02 12:00:00'), 0);
        INSERT INTO MagElem VALUES (30, 1, 101, 5), (31, 1, 100, 7);
        INSERT INTO ReklNag VALUES (40, 3584, 1, 2, 2026, 0, '', 'Uszkodzenie', 1, 10, 11, DateToTS('2026-12-09 12:00:00'));
        INSERT INTO ReklElem VALUES (40, 1, 100, 1);
        """;

    /// <summary>
    /// The port comes from DriverProcesses.FreePort, so no SQL Server is expected to answer there.
    /// Connect Timeout=1 keeps each failed attempt to about a second.
    /// </summary>
    private static string UnreachableDatabase() =>
        $"Server=127.0.0.1,{DriverProcesses.FreePort()};Database=xl;User Id=sa;Password=none;Connect Timeout=1";

    /// <summary>
    /// Builds the settings every command gets. A null connection string falls back to
    /// UnreachableDatabase, so tests without Rows never reach a real server.
    /// </summary>
    private static JObject XlSettings(object commandSettings, string? connectionString = null)
    {
        // The attribute names match AtrybutyKlasy rows 1 to 4 in Rows. The stored set-as-product
        // value is ' Tak ' with spaces, yet set 103 is exported among the products, so the
        // comparison tolerates the surrounding spaces.
        var settings = JObject.FromObject(new
        {
            ConnectionString = connectionString ?? UnreachableDatabase(),
            OperatorLogin = "ADMIN",
            OperatorPassword = "secret",
            XLCompanyName = "company",
            XlLicenseKeyServer = "127.0.0.1",
            WmsActionText = "Akcja WMS",
            SendToWmsText = "Wyślij do WMS",
            WmsNumberText = "Numer WMS",
            WmsStateText = "Stan WMS",
            WmsProductSetAsProductAttributeName = "Zestaw jako towar",
            WmsProductSetAsProductAttributeValue = "Tak",
            MaxResults = 20
        });
        // Merging second means a command property with the same name as a common one replaces it,
        // while new properties such as DocumentId are added.
        settings.Merge(JObject.FromObject(commandSettings));
        return settings;
    }

    /// <summary>
    /// Used by tests that only need the answer's data. It always passes the database's own
    /// connection string.
    /// </summary>
    private Task<JToken> Data(string command, SqlServerStandIn database, object commandSettings) =>
        driver.Processes.Data(command, XlSettings(commandSettings, database.ConnectionString));

    /// <summary>
    /// Maps attribute class id to value for one object. ToDictionary throws on a repeated class id,
    /// so the comparisons also prove that a second update changes the existing rows instead of
    /// adding new ones.
    /// </summary>
    private static async Task<Dictionary<int, string>> Attributes(SqlServerStandIn database, int type, int id) =>
        (await database.Query<(int AtkId, string Value)>(
                "SELECT Atr_AtkId, Atr_Wartosc FROM CDN.Atrybuty WHERE Atr_ObiTyp = @type AND Atr_ObiNumer = @id", new { type, id }))
            .ToDictionary(a => a.AtkId, a => a.Value);

    [Fact]
    public async Task CheckConnection_reports_the_unreachable_database_and_the_refused_XL_login()
    {
        // With no database, the check still tries the XL login, so both failures show up in one
        // answer.
        var answer = await driver.Send("CheckConnection", XlSettings(new { ApplicationUserLogin = "operator", ApplicationUserPassword = "secret" }));

        // The helper asserts the database part of the answer and returns the check object, whose
        // API fields are read next.
        var check = WorkerDriver.AssertDatabaseUnreachable(answer);
        Assert.False(check["ApiConnectionSuccess"]!.Value<bool>());
        Assert.Contains(RefusedLogin, check["ApiConnectionExceptionMessage"]!.ToString());
    }

    [Fact]
    public async Task CheckConnection_opens_the_database_and_the_XL_login_is_refused()
    {
        using var database = new SqlServerStandIn("xl", Rows);

        // Here the database opens but the login still fails, so the two halves of the check are
        // reported independently.
        var check = await Data("CheckConnection", database, new { ApplicationUserLogin = "ADMIN", ApplicationUserPassword = "secret" });

        // The second argument prints the whole check if the assertion fails.
        Assert.True(check["DbConnectionSuccess"]!.Value<bool>(), check.ToString());
        Assert.False(check["ApiConnectionSuccess"]!.Value<bool>());
        Assert.Contains(RefusedLogin, check["ApiConnectionExceptionMessage"]!.ToString());
    }

    [Fact]
    public async Task GetStockItemsForExport_answers_the_products_with_their_category_paths_and_the_sets_with_their_components()
    {
        using var database = new SqlServerStandIn("xl", Rows);

        // PageSize 10 is larger than the number of products in Rows, so everything arrives in one
        // page.
        var items = await Data("GetStockItemsForExport", database, new
        {
            ExportProducts = true, ExportProductsSets = true, PageSize = 10,
            LastProductImportWithUpdateDateTime = new DateTime(2026, 1, 1), LastProductSetImportWithUpdateDateTime = new DateTime(2026, 1, 1)
        });

        // Products come first, with 103 among them because of its set-as-product attribute, and
        // the real set 102 comes last. Archived product 104 is left out.
        Assert.Equal(["100", "101", "103", "102"], items.Select(i => i["Reference"]!["Reference"]!.ToString()));
        var water = items[0]!["Entity"]!;
        // The weight of 1.5 Kg comes back as 1500, so weights are converted to grams. Brand is the
        // name of contractor 10 from the product card. ProductGroupReference is the top group NAP.
        // The TwrKody code becomes an additional barcode because the card already has one.
        Assert.Equal(["WODA", "Woda", "5900000000001", "Woda źródlana", "Hurtownia Napojów", "1500", "NAP", "5900000000011"],
            new[] { water["Code"], water["Name"], water["Barcode"], water["Description"], water["Brand"], water["Weight"], water["ProductGroupReference"],
                water["_additionalBarcodes"]![0]!["Barcode"] }.Select(v => v!.ToString()));
        var juiceGroup = items[1]!["Entity"]!["_productGroup"]!;
        // The group name is its path from the root, joined with '/', while the reference is the
        // group's own code.
        Assert.Equal("SOKI Napoje/Soki", $"{juiceGroup["Reference"]} {juiceGroup["Name"]}");
        // Juice has an empty barcode on its card, so its TwrKody code becomes the main barcode.
        Assert.Equal("5900000000002", items[1]!["Entity"]!["Barcode"]!.ToString());
        var set = items[3]!["Entity"]!;
        // The components of set 102 come from RecElem, with their quantities of 2 and 1.
        Assert.Equal(["100:2", "101:1"], set["_productSetComponents"]!.Select(c => $"{c["_productSetComponent"]!["Reference"]!["Reference"]}:{c["Quantity"]}"));
    }

    [Fact]
    public async Task GetStockItemsForExport_answers_two_sets_that_contain_each_other()
    {
        // Sets 105 and 106 each list the other as their only component.
        using var database = new SqlServerStandIn("xl", Rows + """
            INSERT INTO TwrKarty VALUES (105, 2, 'ZESTAW-A', 'Zestaw A', '', 'szt', 0, 'Kg', 0, 0, 0), (106, 2, 'ZESTAW-B', 'Zestaw B', '', 'szt', 0, 'Kg', 0, 0, 0);
            INSERT INTO RecNag VALUES (3, 105, 1), (4, 106, 1);
            INSERT INTO RecElem VALUES (3, 106, 1), (4, 105, 1);
            """);

        var items = await Data("GetStockItemsForExport", database, new
        {
            ExportProducts = true, ExportProductsSets = true, PageSize = 10,
            LastProductImportWithUpdateDateTime = new DateTime(2026, 1, 1), LastProductSetImportWithUpdateDateTime = new DateTime(2026, 1, 1)
        });

        // Both sets are still exported, after the earlier items, so the cycle does not stop the
        // export.
        Assert.Equal(["100", "101", "103", "102", "105", "106"], items.Select(i => i["Reference"]!["Reference"]!.ToString()));
        // The nested component of each set carries an Exception whose message is
        // Track_Recursion_Loop, in place of that component's own data.
        Assert.Equal(["106 Track_Recursion_Loop", "105 Track_Recursion_Loop"], items.Skip(4).Select(i => i["Entity"]!["_productSetComponents"]![0]!["_productSetComponent"]!)
            .Select(c => $"{c["Reference"]!["Reference"]} {c["Exception"]!["Message"]}"));
    }

    [Fact]
    public async Task GetSalesForExport_answers_each_document_kind_that_its_settings_switch_on()
    {
        using var database = new SqlServerStandIn("xl", Rows);

        // Every kind is switched on, so each marked document in Rows should appear once.
        var sales = await Data("GetSalesForExport", database, new
        {
            ExportWz = true, ExportFsWithoutWz = true, ExportZs = true, ExportMM = true, ExportWm = true, ExportRls = true, ExportRw = true
        });

        // WZ 5 is absent because it has no send-to-WMS attribute. A number is built from kind,
        // number, year and series when present: row 2033 has number 7, year 2026 and series A,
        // giving FS-7/2026/A.
        Assert.Equal(["1 Wz WZ-5/2026", "2 Fs FS-7/2026/A", "3 Mm MMW-1/2026", "4 Rw RW-1/2026", "20 Zs ZS-3/2026", "30 Wm WM-4/2026", "40 Rls RLS-2/2026"],
            sales.Select(s => s["Entity"]!["SaleImportEntityReference"]!).Select(r => $"{r["Reference"]} {r["ReferenceType"]} {r["SaleNumber"]}"));
        var wz = sales[0]!["Entity"]!;
        // The DateToTS value comes back as the same wall-clock time, with no time-zone shift.
        Assert.Equal(new DateTime(2026, 12, 3, 11, 30, 0), wz["SaleDate"]!.Value<DateTime>());
        // The comment comes from TrNOpisy and the responsible person is the operator's surname.
        // The invoice and shipping customers are contractors 10 and 11. The amount 123 is the
        // row's 100 net plus 23 VAT.
        Assert.Equal(["Pilne", "Kowalski", "HURT", "SKLEP", "Kurier", "MAG", "123"],
            new[] { wz["Comment"], wz["ResponsiblePerson"], wz["InvoiceCustomerReference"], wz["ShippingCustomerReference"],
                wz["CarrierServiceTypeReference"], wz["RelatedWarehouses"]![0]!["Reference"], wz["Amount"]!["Value"] }.Select(v => v!.ToString()));
        // Lines keep document order, and set 103 appears as a single line under its own code.
        Assert.Equal(["100:WODA:2", "103:ZESTAW-T:1"], wz["SaleStockItems"]!.Select(i => $"{i["Reference"]}:{i["Code"]}:{i["Quantity"]}"));
        // The MMW has no contractor, so its target warehouse MAG2 stands as the invoice customer.
        Assert.Equal("MAG2", sales[2]!["Entity"]!["InvoiceCustomerReference"]!.ToString());
        // The RLS takes both customers from ReklNag, and the city comes from contractor 11's card.
        Assert.Equal(["HURT", "SKLEP", "Berlin"], new[] { sales[6]!["Entity"]!["InvoiceCustomerReference"], sales[6]!["Entity"]!["ShippingCustomerReference"],
            sales[6]!["Entity"]!["_shippingCustomer"]!["ShippingAddressCity"] }.Select(v => v!.ToString()));
        var order = sales[4]!["Entity"]!;
        // The ZS ships to a one-time address, whose code and pickup point come from the KntAdresy
        // row. 15.5 matches order 20's two ZamVat rows added together: 10 + 5.5.
        Assert.Equal(["PACZKOMAT", "KRA01A", "Leśna 1", "15.5"],
            new[] { order["_shippingCustomer"]!["Reference"], order["_shippingCustomer"]!["PickupPointId"], order["_shippingCustomer"]!["ShippingAddressStreet"],
                order["Amount"]!["Value"] }.Select(v => v!.ToString()));

        // With only WZ switched on, the other kinds are skipped and the unmarked WZ 5 is still
        // left out.
        var wzOnly = await Data("GetSalesForExport", database, new { ExportWz = true });
        Assert.Equal("1", Assert.Single(wzOnly)["Entity"]!["SaleImportEntityReference"]!["Reference"]!.ToString());
    }

    [Fact]
    public async Task GetPurchasesForExport_answers_the_PZ_MMP_and_PM_marked_to_send()
    {
        using var database = new SqlServerStandIn("xl", Rows);

        var purchases = await Data("GetPurchasesForExport", database, new
        {
            ImportPzWithSendToWmsFlagAsPurchase = true, ImportPzKorWithSendToWmsFlagAsPurchase = true, ImportMMWithSendToWmsFlagAsPurchase = true,
            ImportPmWithSendToWmsFlagAsPurchase = true
        });

        // The order is PZ, MMP, PM rather than by id, since 31 comes last. For the MMP, the
        // supplier is the source warehouse, with its id 2 and symbol.
        Assert.Equal(["50 Pz PZ-1/2026 10 Hurtownia Napojów", "52 Mmp MMP-2/2026 2 MAG2", "31 Pm PM-9/2026 10 Hurtownia Napojów"],
            purchases.Select(p => p["Entity"]!).Select(p =>
                $"{p["PurchaseImportEntityReference"]!["Reference"]} {p["PurchaseImportEntityReference"]!["ReferenceType"]} {p["PurchaseNumber"]} {p["_supplier"]!["Reference"]} {p["_supplier"]!["Name"]}"));
        // Set 102 stays one purchase line and is not expanded into its components.
        Assert.Equal(["100:12", "102:1"], purchases[0]!["Entity"]!["_purchaseStockItems"]!.Select(i => $"{i["Reference"]}:{i["Quantity"]}"));
        Assert.All(purchases, p => Assert.Equal("MAG", p["Entity"]!["RelatedWarehouses"]![0]!["Reference"]!.ToString()));
    }

    [Fact]
    public async Task UpdateSaleState_writes_the_WMS_action_number_and_state_first_and_updates_them_after()
    {
        using var database = new SqlServerStandIn("xl", Rows);

        // The first call writes the three WMS attributes.
        Assert.True((await Data("UpdateSaleState", database, new { DocumentId = 1, DocumentReferenceType = "Wz", EsSaleNumber = "S/1", EsSaleState = "Picking" })).Value<bool>());
        // The second call changes the same attributes on WZ 1.
        Assert.True((await Data("UpdateSaleState", database, new { DocumentId = 1, DocumentReferenceType = "Wz", EsSaleNumber = "S/2", EsSaleState = "Picked" })).Value<bool>());

        // The number S/2 replaces S/1, Picked is stored as its state text, and the action value
        // changes away from the send-to-WMS text.
        Assert.Equal(new Dictionary<int, string> { [1] = "wms-in", [2] = "S/2", [3] = "Skompletowana" }, await Attributes(database, 2001, 1));
        // Once the action no longer equals SendToWmsText, WZ 1 is no longer exported, so the
        // export selects on that attribute value.
        Assert.Empty(await Data("GetSalesForExport", database, new { ExportWz = true }));
    }

    [Fact]
    public async Task UpdatePurchaseState_writes_the_WMS_attributes_and_the_PM_reconciliation_date()
    {
        using var database = new SqlServerStandIn("xl", Rows);

        // Completed is stored as the state text checked below, and the reconciliation date goes
        // into MagNag because the document is a Pm.
        Assert.True((await Data("UpdatePurchaseState", database, new
        {
            DocumentId = 31, DocumentReferenceType = "Pm", EsPurchaseNumber = "D/1", EsPurchaseState = "Completed",
            SetPmDocumentReconciliationDate = true, PurchaseReconciliationDateUtc = new DateTime(2026, 12, 10)
        })).Value<bool>());

        // The attributes of type 1089, number 31, belong to the PM row in Rows.
        Assert.Equal(new Dictionary<int, string> { [1] = "wms-in", [2] = "D/1", [3] = "Zrealizowana" }, await Attributes(database, 1089, 31));
        // A Clarion date: days since 1800-12-28.
        Assert.Equal((new DateTime(2026, 12, 10) - new DateTime(1800, 12, 28)).Days,
            Assert.Single(await database.Query<int>("SELECT MaN_DataZatwierdzenia FROM CDN.MagNag WHERE MaN_GIDNumer = 31")));
    }

    [Fact]
    public async Task ProcessImportedParcels_creates_the_tracking_numbers_attribute_on_first_use_and_replaces_its_numbers_after()
    {
        using var database = new SqlServerStandIn("xl", Rows);
        // Builds settings for WZ 1 that name attribute class 5. AtrybutyObiekty links that class
        // to object type 2001, but Atrybuty has no row for it until the first call.
        object Parcels(params string[] numbers) =>
            new { DocumentId = 1, DocumentReferenceType = "Wz", WmsParcelTrackingNumbersText = "Numery przesyłek", ParcelTrackingNumbers = numbers };

        Assert.True((await Data("ProcessImportedParcels", database, Parcels("P1", "P2"))).Value<bool>());
        Assert.True((await Data("ProcessImportedParcels", database, Parcels("P3", "P4"))).Value<bool>());

        // Single proves the second call reuses the attribute created by the first.
        var attribute = Assert.Single(await database.Query<int>("SELECT Atr_Id FROM CDN.Atrybuty WHERE Atr_ObiTyp = 2001 AND Atr_ObiNumer = 1 AND Atr_AtkId = 5"));
        // The history holds only the second call's numbers, one row each in sending order, so the
        // earlier numbers are replaced, not kept.
        Assert.Equal(["P3", "P4"], await database.Query<string>("SELECT AtH_Wartosc FROM CDN.AtrybutyHist WHERE AtH_Id = @attribute ORDER BY AtH_TimeStamp", new { attribute }));
    }

    [Theory]
    [InlineData("ProcessReconciledPurchase", "{\"DocumentId\":31,\"DocumentReferenceType\":\"Pm\"}")]
    [InlineData("ProcessVerifiedSale", "{\"DocumentId\":20,\"DocumentReferenceType\":\"Zs\",\"WarehouseSymbol\":\"MAG\",\"SaleProducts\":[{\"XLProductId\":100,\"Quantity\":2,\"Code\":\"WODA\"}]}")]
    [InlineData("CreateMMDocument", "{\"SourceWarehouseSymbol\":\"MAG\",\"DestinationWarehouseSymbol\":\"MAG2\",\"DocumentCategoryAttributeName\":\"Kategoria\",\"DocumentSerie\":\"A\",\"Positions\":[{\"XlProductId\":100,\"Quantity\":2,\"Code\":\"WODA\"}]}")]
    [InlineData("CreateRwPwDocument", "{\"DocumentType\":\"Expense\",\"DocumentCategoryAttributeName\":\"Kategoria\",\"DocumentSerie\":\"A\",\"WarehousesSymbols\":[\"MAG\"],\"Positions\":[{\"XLProductId\":101,\"Quantity\":1,\"Code\":\"SOK\"}]}")]
    public async Task A_command_that_goes_on_to_the_XL_API_reads_the_database_then_stops_at_the_refused_login(string command, string commandSettings)
    {
        using var database = new SqlServerStandIn("xl", Rows);
        // Records where the shared output ends, so only text written by this command is searched.
        var outputBefore = driver.Processes.Output.Length;

        // Send is used instead of Data because the failure is reported in the envelope, not in the
        // data.
        var answer = await driver.Send(command, XlSettings(JObject.Parse(commandSettings), database.ConnectionString));

        Assert.False(answer["Success"]!.Value<bool>(), answer.ToString());
        // The worker ends with exit code 1 when the refused login reaches it.
        Assert.Equal("Worker exit code: 1", answer["Message"]!.ToString());
        // The worker writes its error to its standard error, which it shares with the driver.
        Assert.Contains(RefusedLogin, await driver.Processes.OutputAfter(outputBefore, RefusedLogin));
    }

    [Fact]
    public async Task A_verified_sale_that_is_not_an_order_needs_no_target_document()
    {
        // The database is unreachable, yet the command succeeds, so for a Wz this path needs
        // neither the database nor the XL login.
        var answer = await driver.Send("ProcessVerifiedSale", XlSettings(new { DocumentId = 7, DocumentReferenceType = "Wz" }));

        Assert.True(answer["Success"]!.Value<bool>(), answer.ToString());
        // The data is itself a JSON string, so it is parsed again to read its own Success.
        Assert.True(JObject.Parse(answer["Data"]!.ToString())["Success"]!.Value<bool>());
    }

    [Fact]
    public async Task A_stock_export_of_neither_products_nor_sets_reads_nothing()
    {
        // Resolves the same command service the worker uses, inside the test process.
        var commands = new EasyStorageContainerConfiguration().CreateContainer().Get<WorkerCommandService>();

        // The settings point at an unreachable database, so an empty answer shows that no query
        // was run.
        var result = await commands.Run("GetStockItemsForExport", JsonConvert.SerializeObject(XlSettings(new { ExportProducts = false, ExportProductsSets = false })));

        // The cast also pins the result type that Run returns for this command.
        Assert.Empty((List<IImportEntity<StockItemImportEntityReference>>)result);
    }

    [Fact]
    public async Task Only_a_PM_with_a_reconciliation_date_to_set_writes_the_date_after_the_state()
    {
        var stateUpdate = new StateUpdate();
        var transactions = new Transactions();
        // The real warehouse-document service is used, so a date write tries the unreachable
        // database.
        var service = new UpdatePurchaseStateService(stateUpdate, new WarehouseDocumentUpdateDbService(), transactions);
        XLUpdatePurchaseStateSettings Settings(string type, DateTime? date) => new()
        {
            ConnectionString = UnreachableDatabase(), DocumentId = 3, DocumentReferenceType = type, EsPurchaseState = PurchaseState.Completed,
            SetPmDocumentReconciliationDate = true, PurchaseReconciliationDateUtc = date
        };

        // A Pz ignores the date: the state is written and the scope completes.
        Assert.True(await service.UpdateStateFromSql(Settings("Pz", DateTime.UtcNow)));
        // A Pm with no date writes only the state.
        Assert.True(await service.UpdateStateFromSql(Settings("Pm", null)));
        // A Pm with a date reaches the database write and fails with SqlException.
        await Assert.ThrowsAsync<SqlException>(() => service.UpdateStateFromSql(Settings("Pm", DateTime.UtcNow)));

        // Three state calls mean the state is written before the date, even on the failing call.
        Assert.Equal(3, stateUpdate.Calls);
        // The failing call never completes its scope, so only two of the three calls count.
        Assert.Equal(2, transactions.Completed);
    }

    [Fact]
    public void Document_kinds_map_to_the_reference_types_the_state_updates_look_up()
    {
        var metadata = new DocumentMetadataService();

        Assert.Equal("Pz", metadata.GetDocumentReferenceType(XlEntityTypeEnum.DOCUMENT_PZI));
        // Both PZ kinds share the Pz reference type.
        Assert.Equal("Pz", metadata.GetDocumentReferenceType(XlEntityTypeEnum.DOCUMENT_PZKOR));
        Assert.Equal("Zs", metadata.GetDocumentReferenceType(XlEntityTypeEnum.DOCUMENT_ZS_ALTERNATIVE_TYPE));
        Assert.Equal("Pm", metadata.GetDocumentReferenceType(XlEntityTypeEnum.DOCUMENT_PM));
        // PW has no reference type, so the lookup throws instead of returning a default.
        Assert.Throws<ArgumentOutOfRangeException>(() => metadata.GetDocumentReferenceType(XlEntityTypeEnum.DOCUMENT_PW));
        // Only the alternative ZS kind gets its own source type, while FS gets the plain one.
        Assert.Equal("xl-zs", metadata.GetDocumentSourceType(XlEntityTypeEnum.DOCUMENT_ZS_ALTERNATIVE_TYPE));
        Assert.Equal("xl", metadata.GetDocumentSourceType(XlEntityTypeEnum.DOCUMENT_FS));
        Assert.Throws<ArgumentOutOfRangeException>(() => metadata.GetDocumentSourceType(XlEntityTypeEnum.DOCUMENT_PW));
    }

    /// <summary>
    /// Counts state updates and reports success without touching a database.
    /// </summary>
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

    /// <summary>
    /// One object serves as both the service and every scope it creates, so Completed counts
    /// completions across all scopes, and Dispose does nothing.
    /// </summary>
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
