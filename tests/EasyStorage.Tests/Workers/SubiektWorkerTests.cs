/*
 * Runs the Subiekt worker through the driver against a SqlServerStandIn database seeded with Rows.
 * The tests cover connection checks, sale, purchase and product exports, WMS own-field updates,
 * and the documents the worker creates through Sfera. The fixture starts one DriverProcesses for
 * the class, and each test builds its own database, so a test may write freely. Send returns the
 * raw answer for cases expected to fail or to carry no data, while Data asserts success and parses
 * the Data JSON. SalesExport and PurchasesExport hold the settings that an export test and the
 * later check after an update share.
 */
using EasyStorage.Common.Infrastructure.Application;
using EasyStorage.Tests.Driver;
using Newtonsoft.Json.Linq;

namespace EasyStorage.Tests.Workers;

/// <summary>
/// The stand-in server offers the built Subiekt worker; the driver, started once for these tests, installs it
/// and starts it for each command, on a SQL Server stand-in that each test starts with the rows below. Sfera is
/// the stand-in in stubs/InsERT.Subiekt, working on the same database.
/// </summary>
public class SubiektWorkerTests(SubiektWorkerTests.SubiektDriver driver) : IClassFixture<SubiektWorkerTests.SubiektDriver>
{
    /// <summary>
    /// This is computed once when the class loads. Nothing listens on that port, so every
    /// connection fails within the 3 second timeout.
    /// </summary>
    private static readonly string UnreachableDatabase =
        $"Server=127.0.0.1,{DriverProcesses.FreePort()};Database=subiekt;User Id=sa;Password=none;Connect Timeout=3";

    // Own fields of the documents: the WMS action (the sl_Tresc id of "send" or "in WMS"), number and state. Product
    // 102 is a set sold as a product (own field 2), 103 a set with its components, 104 is blocked. MM 1, WZ 2, ZK 3
    // and RW 4 are to be sent; WZ 5 is already in the WMS; PZ 6 is to be received; ZK 7 has its WZ 8.
    private const string Rows = """
        INSERT INTO pd_Uzytkownik VALUES (1, 'Szef');
        INSERT INTO sl_Magazyn VALUES (1, 'MAG', 'Magazyn główny'), (2, 'WMS', 'Magazyn WMS');
        INSERT INTO sl_Tresc VALUES (5, 'Wyślij do WMS'), (6, 'wms-in');
        INSERT INTO sl_Panstwo VALUES (1, 'PL'), (2, 'DE');
        INSERT INTO kh__Kontrahent VALUES (10, 'HURT'), (11, 'SKLEP');
        INSERT INTO adr__Ewid VALUES (10, 1, 'Hurtownia Napojów', 'Polna 5', 'Warszawa', '00-001', '5250000000', '221234567', 1),
            (11, 1, 'Sklep Berlin', 'Hauptstraße 12', 'Berlin', '10115', 'DE123', '+4930123', 2);
        INSERT INTO adr_Historia VALUES (50, 'Sklep Berlin, rampa', 'Lagerstraße 1', 'Berlin', '10117', 'DE123', '+4930999', 2);
        INSERT INTO pw_Pole VALUES (-27, 'Akcja WMS', 'pwd_Liczba1'), (-4, 'Akcja WMS', 'pwd_Liczba1'), (-8, 'Akcja WMS', 'pwd_Liczba1'),
            (-6, 'Akcja WMS', 'pwd_Liczba1'), (-3, 'Akcja WMS', 'pwd_Liczba1'), (-4, 'Numer WMS', 'pwd_Tekst1'), (-4, 'Stan WMS', 'pwd_Tekst2'),
            (-3, 'Numer WMS', 'pwd_Tekst1'), (-3, 'Stan WMS', 'pwd_Tekst2');
        INSERT INTO tw_Parametr (twp_Nazwa1, twp_Nazwa2) VALUES ('Uwagi', ' Komplet jako towar ');
        INSERT INTO sl_GrupaTw VALUES (1, 'Napoje');
        INSERT INTO tw__Towar (tw_Id, tw_Symbol, tw_Nazwa, tw_PodstKodKresk, tw_Masa, tw_JednMiary, tw_IdGrupa, tw_IdProducenta, tw_Rodzaj, tw_Zablokowany, tw_Pole1, tw_Pole2)
            VALUES (100, 'WODA', 'Woda 1,5 l', '5900000000001', 1.5, 'SZT', 1, 10, 1, 0, 'Chłodzić', NULL), (101, 'SOK', 'Sok 1 l', '5900000000002', 1, 'szt', 1, NULL, 1, 0, NULL, NULL),
            (102, 'ZESTAW', 'Zestaw napojów', '5900000000003', 0, 'kpl', 1, NULL, 8, 0, NULL, 'tak'), (103, 'PACZKA', 'Paczka', '5900000000004', 0, 'kpl', 1, NULL, 8, 0, NULL, 'nie'),
            (104, 'STARY', 'Wycofany', '5900000000005', 0, 'szt', 1, NULL, 1, 1, NULL, NULL);
        INSERT INTO tw_KodKreskowy VALUES (100, '5900000000011');
        INSERT INTO tw_Komplet VALUES (102, 100, 6), (103, 100, 2), (103, 101, 1);
        INSERT INTO tw_Stan VALUES (100, 1, 50), (101, 1, 3);
        INSERT INTO dok__Dokument (dok_Id, dok_Typ, dok_NrPelny, dok_DataMag, dok_Uwagi, dok_DoDokId, dok_DoDokNrPelny, dok_MagId, dok_OdbiorcaId, dok_PlatnikId, dok_AdresDostawyAdreshId)
            VALUES (1, 9, 'MM 1/2020', '2020-12-01 08:00:00', NULL, NULL, NULL, 1, 2, NULL, NULL), (2, 11, 'WZ 1/2020', '2020-12-01 09:00:00', 'Pilne', NULL, NULL, 1, 11, 10, 50),
            (3, 16, 'ZK 1/2020', '2020-12-01 10:00:00', NULL, NULL, NULL, 1, 11, 11, NULL), (4, 13, 'RW 1/2020', '2020-12-01 11:00:00', NULL, NULL, NULL, 1, NULL, NULL, NULL),
            (5, 11, 'WZ 2/2020', '2020-12-01 12:00:00', NULL, NULL, NULL, 1, 11, 11, NULL), (6, 10, 'PZ 1/2020', '2020-12-02 08:00:00', 'Dostawa', NULL, NULL, 1, NULL, 10, NULL),
            (7, 16, 'ZK 2/2020', '2020-12-02 09:00:00', 'Zamówienie', 8, 'WZ 3/2020', 1, 11, 11, NULL), (8, 11, 'WZ 3/2020', '2020-12-02 10:00:00', NULL, NULL, NULL, 1, 11, 11, NULL);
        INSERT INTO dok_Pozycja (ob_DokHanId, ob_DokMagId, ob_TowId, ob_IloscMag) VALUES (NULL, 1, 100, 5), (NULL, 2, 101, 2), (NULL, 2, 102, 1), (3, NULL, 100, 4),
            (3, NULL, 101, 1), (NULL, 4, 100, 1), (NULL, 5, 100, 1), (NULL, 6, 100, 12), (NULL, 6, 103, 1), (7, NULL, 100, 1), (NULL, 8, 100, 1);
        INSERT INTO pw_Dane (pwd_IdObiektu, pwd_Liczba1) VALUES (1, 5), (2, 5), (3, 5), (4, 5), (5, 6), (6, 5), (7, 6);
        """;

    /// <summary>
    /// xUnit creates this once for the class and disposes it after the last test, which stops the
    /// driver processes.
    /// </summary>
    public sealed class SubiektDriver : IDisposable
    {
        public DriverProcesses Processes { get; } =
            WorkerDriver.Start("subiekt", ApplicationType.IntegrationDesktopWorkerSubiekt, "EasyStorage.Integration.Desktop.Worker.Subiekt");

        public void Dispose() => Processes.Dispose();
    }

    private Task<JObject> Send(string command, object settings) =>
        driver.Processes.ProcessMessage(command, settings);

    private Task<JToken> Data(string command, object settings) => driver.Processes.Data(command, settings);

    /// <summary>
    /// Each Export flag turns on one document kind: type 9 for MM, 11 for WZ, 16 for ZK and 13 for
    /// RW. A document qualifies when its Akcja WMS own field holds 5, the sl_Tresc id of
    /// SendToWmsText. The own-field name is given without the padding it has in tw_Parametr.
    /// </summary>
    private static object SalesExport(SqlServerStandIn database) => new
    {
        database.ConnectionString, ExportMm = true, ExportWz = true, ExportZk = true, ExportRw = true, WmsActionText = "Akcja WMS", SendToWmsText = "Wyślij do WMS",
        WmsProductSetAsProductOwnFieldName = "Komplet jako towar", WmsProductSetAsProductOwnFieldValue = "tak", MaxResults = 10
    };

    /// <summary>
    /// Type 10 marks the PZ. MM 1 comes back from both exports: as a sale shipped to its
    /// destination warehouse and as a purchase related to that warehouse.
    /// </summary>
    private static object PurchasesExport(SqlServerStandIn database) =>
        new { database.ConnectionString, ExportPz = true, ExportMm = true, WmsActionText = "Akcja WMS", SendToWmsText = "Wyślij do WMS", MaxResults = 10 };

    [Fact]
    public async Task CheckConnection_reports_the_unreachable_database_and_the_refused_Sfera_start()
    {
        // Login Szef exists, but the database cannot be reached, so the Sfera start fails as well.
        var answer = await Send("CheckConnection",
            new { ConnectionString = UnreachableDatabase, ApplicationUserLogin = "Szef", ApplicationUserPassword = "" });

        var check = WorkerDriver.AssertDatabaseUnreachable(answer);
        Assert.False(check["ApiConnectionSuccess"]!.Value<bool>(), check.ToString());
        // The Sfera failure message names the database that could not be opened.
        Assert.Contains("Cannot open database", check["ApiConnectionExceptionMessage"]!.ToString());
    }

    [Fact]
    public async Task CheckConnection_opens_the_database_and_starts_Sfera_as_an_operator_of_the_database()
    {
        using var database = new SqlServerStandIn("subiekt", Rows);

        // Szef is a row of pd_Uzytkownik and Nikt is not, so only the second Sfera start is
        // refused.
        var check = await Data("CheckConnection", new { database.ConnectionString, ApplicationUserLogin = "Szef", ApplicationUserPassword = "" });
        var stranger = await Data("CheckConnection", new { database.ConnectionString, ApplicationUserLogin = "Nikt", ApplicationUserPassword = "" });

        Assert.True(check["DbConnectionSuccess"]!.Value<bool>() && check["ApiConnectionSuccess"]!.Value<bool>(), check.ToString());
        Assert.False(stranger["ApiConnectionSuccess"]!.Value<bool>());
        Assert.Contains("no operator 'Nikt'", stranger["ApiConnectionExceptionMessage"]!.ToString());
    }

    [Fact]
    public async Task Nothing_to_export_or_realize_is_answered_without_the_database()
    {
        // No Export flag is set, so the worker has nothing to query and answers an empty list
        // without opening the unreachable database.
        foreach (var command in new[] { "GetSalesForExport", "GetPurchasesForExport", "GetStockItemsForExport" })
        {
            var export = await Send(command, new { ConnectionString = UnreachableDatabase });
            Assert.True(export["Success"]!.Value<bool>(), $"{command}: {export}");
            Assert.Equal("[]", export["Data"]!.ToString());
        }

        // Only a zk reference is realized. A wz reference succeeds at once, and its Data is itself
        // a JSON result with Success set.
        var wz = await Send("ProcessVerifiedSale", new { ConnectionString = UnreachableDatabase, DocumentId = 7, DocumentReferenceType = "wz" });
        Assert.True(wz["Success"]!.Value<bool>(), wz.ToString());
        Assert.True(JObject.Parse(wz["Data"]!.ToString())["Success"]!.Value<bool>());
    }

    [Fact]
    public async Task GetSalesForExport_answers_each_kind_marked_to_send_with_its_lines_and_parties()
    {
        using var database = new SqlServerStandIn("subiekt", Rows);

        var sales = (await Data("GetSalesForExport", SalesExport(database))).Select(s => s["Entity"]!).ToList();

        // WZ 5 and ZK 7 carry action 6, WZ 8 has no action row, and PZ 6 is a receipt, so these
        // four are left out. ReferenceType keeps the case the worker gives each kind.
        Assert.Equal(["MM 1/2020:Mm", "WZ 1/2020:wz", "ZK 1/2020:zk", "RW 1/2020:Rw"],
            sales.Select(s => $"{s["SaleNumber"]}:{s["SaleImportEntityReference"]!["ReferenceType"]}"));
        // For an MM, the shipping customer is the destination warehouse, whose id 2 sits in
        // dok_OdbiorcaId.
        Assert.Equal("Magazyn WMS", sales[0]["_shippingCustomer"]!["Name"]!.ToString());
        // In this WZ, product 102 has tw_Pole2 set to tak and so goes out as a product. Its type
        // name is cut from $type as the last dotted segment before the assembly name.
        var wz = sales[1];
        // The invoice data come from payer 10, and the shipping data, phone included, come from
        // delivery address 50 in adr_Historia rather than from recipient 11.
        Assert.Equal(["Hurtownia Napojów", "PL", "Polna 5", "Sklep Berlin, rampa", "DE", "Lagerstraße 1", "+4930999"],
            new[] { wz["_invoiceCustomer"]!["InvoiceCompanyName"], wz["_invoiceCustomer"]!["InvoiceAddressCountryIsoCode"], wz["_invoiceCustomer"]!["InvoiceAddressStreet"],
                wz["_shippingCustomer"]!["ShippingCompanyName"], wz["_shippingCustomer"]!["ShippingAddressCountryIsoCode"], wz["_shippingCustomer"]!["ShippingAddressStreet"],
                wz["_shippingCustomer"]!["ShippingAddressPhoneNumber"] }.Select(v => v!.ToString()));
        // The set flagged by its own field goes as a product.
        Assert.Equal(["SaleProductImport:101:2", "SaleProductImport:102:1"],
            wz["SaleStockItems"]!.Select(i => $"{i["$type"]!.ToString().Split(',')[0].Split('.')[^1]}:{i["Reference"]}:{i["Quantity"]}").Order());
        // ZK lines are linked through ob_DokHanId rather than ob_DokMagId and are still found.
        Assert.Equal(["100:4", "101:1"], sales[2]["SaleStockItems"]!.Select(i => $"{i["Reference"]}:{i["Quantity"]}").Order());
    }

    [Fact]
    public async Task UpdateSaleState_writes_the_WMS_fields_through_Sfera_and_the_sale_leaves_the_export()
    {
        using var database = new SqlServerStandIn("subiekt", Rows);

        // The three own fields are written through Sfera as operator Szef, and the test expects
        // the action to become 6, the sl_Tresc id of wms-in.
        Assert.True((await Data("UpdateSaleState", new
        {
            database.ConnectionString, SaleDocumentId = 2, EsSaleNumber = "S/7", EsSaleState = 1, OperatorLogin = "Szef", OperatorPassword = "",
            WmsActionText = "Akcja WMS", WmsNumberText = "Numer WMS", WmsStateText = "Stan WMS"
        })).Value<bool>());

        // Single proves the row of document 2 was changed in place rather than joined by a second
        // row.
        var fields = Assert.Single(await database.Query<(int, string, string)>("SELECT pwd_Liczba1, pwd_Tekst1, pwd_Tekst2 FROM pw_Dane WHERE pwd_IdObiektu = @id", new { id = 2 }));
        Assert.Equal((6, "S/7"), (fields.Item1, fields.Item2));
        // Only the presence of a state text is checked, not its wording.
        Assert.False(string.IsNullOrEmpty(fields.Item3));
        // With action 6 in place of 5, WZ 1 no longer matches the send text.
        Assert.DoesNotContain(await Data("GetSalesForExport", SalesExport(database)), s => s["Entity"]!["SaleNumber"]!.ToString() == "WZ 1/2020");
    }

    [Fact]
    public async Task UpdateSale_appends_the_control_comment_to_the_order_and_to_its_target_document()
    {
        using var database = new SqlServerStandIn("subiekt", Rows);

        // The $type entry picks the settings subclass, which is why the keys are sent in a
        // dictionary under camel case names.
        var result = await Data("UpdateSale", new Dictionary<string, object>
        {
            ["$type"] = "EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.Subiekt.UpdateSaleSettings.SubiektUpdateSaleControlCommentSettings, EasyStorage.Integration.Desktop.Worker.Common",
            ["connectionString"] = database.ConnectionString, ["saleDocumentId"] = 7, ["saleReferenceType"] = "zk", ["controlComment"] = " Sprawdzone ",
            ["rewriteCommentFromZkToTargetDocument"] = true
        });

        Assert.True(result["Success"]!.Value<bool>());
        // The comment is trimmed and appended, after a space, to the existing Zamówienie. WZ 8,
        // found through dok_DoDokId of order 7, had a null comment, so it gets the text alone.
        Assert.Equal(["Zamówienie Sprawdzone", "Sprawdzone"],
            await database.Query<string>("SELECT dok_Uwagi FROM dok__Dokument WHERE dok_Id IN (7, 8) ORDER BY dok_Id"));
    }

    [Fact]
    public async Task ProcessVerifiedSale_issues_the_orders_WZ_through_Sfera_once()
    {
        using var database = new SqlServerStandIn("subiekt", Rows);
        // ZK 3 has no target document yet and holds 4 of product 100 and 1 of product 101.
        var settings = new { database.ConnectionString, DocumentId = 3, DocumentReferenceType = "zk", OperatorLogin = "Szef", OperatorPassword = "", ZkOrderRealizationDocumentType = 1 };

        var result = await Data("ProcessVerifiedSale", settings);
        // This uses Send, not Data, because the repeat is expected to fail.
        var again = await Send("ProcessVerifiedSale", settings);

        Assert.True(result["Success"]!.Value<bool>(), result.ToString());
        // The expected number uses the current year from the clock, not the year of the seeded
        // documents.
        var number = $"WZv 1/{DateTime.Now.Year}";
        // The single info log carries the new document's number as docNo.
        Assert.Equal(number, result["IntegrationInfoLogs"]!.Single()["FormattableResource"]!["ResourceMetadata"]!["docNo"]!.ToString());
        // The order's dok_DoDokId and dok_DoDokNrPelny now point at the new WZ, whose lines are
        // read through that id.
        var order = Assert.Single(await database.Query<(int, string)>("SELECT dok_DoDokId, dok_DoDokNrPelny FROM dok__Dokument WHERE dok_Id = @id", new { id = 3 }));
        Assert.Equal(number, order.Item2);
        Assert.Equal([(100, 4m), (101, 1m)],
            await database.Query<(int, decimal)>("SELECT ob_TowId, ob_IloscMag FROM dok_Pozycja WHERE ob_DokMagId = @id ORDER BY ob_TowId", new { id = order.Item1 }));
        // The WZ takes stock from warehouse 1: 50 - 4 = 46 of product 100 and 3 - 1 = 2 of product
        // 101.
        Assert.Equal([46m, 2m], await database.Query<decimal>("SELECT st_Stan FROM tw_Stan WHERE st_MagId = 1 ORDER BY st_TowId"));
        // The order already has its WZ, so the repeat ends the worker with exit code 1.
        Assert.False(again["Success"]!.Value<bool>());
        Assert.Equal("Worker exit code: 1", again["Message"]!.ToString());
    }

    [Fact]
    public async Task GetPurchasesForExport_answers_the_receipts_marked_to_send_with_their_lines()
    {
        using var database = new SqlServerStandIn("subiekt", Rows);

        var purchases = (await Data("GetPurchasesForExport", PurchasesExport(database))).Select(p => p["Entity"]!).ToList();

        // MM 1 comes in through ExportMm and PZ 6 through ExportPz, and both carry action 5.
        Assert.Equal(["MM 1/2020", "PZ 1/2020"], purchases.Select(p => p["PurchaseNumber"]!.ToString()));
        // The MM is related to its destination WMS, found through dok_OdbiorcaId 2, and the PZ to
        // its own warehouse MAG.
        Assert.Equal(["WMS", "MAG"], purchases.Select(p => p["RelatedWarehouses"]!.Single()["Reference"]!.ToString()));
        var pz = purchases[1];
        // The supplier is payer 10.
        Assert.Equal(("10", "Hurtownia Napojów", "Dostawa"), (pz["SupplierReference"]!.ToString(), pz["_supplier"]!["Name"]!.ToString(), pz["Comment"]!.ToString()));
        // Set 103 stays a single line and is not split into its components.
        Assert.Equal(["100:12", "103:1"], pz["_purchaseStockItems"]!.Select(i => $"{i["Reference"]}:{i["Quantity"]}").Order());
    }

    [Fact]
    public async Task UpdatePurchaseState_writes_the_WMS_fields_through_Sfera_and_the_receipt_leaves_the_export()
    {
        using var database = new SqlServerStandIn("subiekt", Rows);

        // Document 6 gets action 6 and number D/7, so only MM 1 remains marked to send.
        Assert.True((await Data("UpdatePurchaseState", new
        {
            database.ConnectionString, DocumentId = 6, EsPurchaseNumber = "D/7", EsPurchaseState = 1, OperatorLogin = "Szef", OperatorPassword = "",
            WmsActionText = "Akcja WMS", WmsNumberText = "Numer WMS", WmsStateText = "Stan WMS"
        })).Value<bool>());

        // Single again shows that the row was updated rather than joined by a second one.
        Assert.Equal((6, "D/7"), Assert.Single(await database.Query<(int, string)>("SELECT pwd_Liczba1, pwd_Tekst1 FROM pw_Dane WHERE pwd_IdObiektu = @id", new { id = 6 })));
        Assert.Equal(["MM 1/2020"], (await Data("GetPurchasesForExport", PurchasesExport(database))).Select(p => p["Entity"]!["PurchaseNumber"]!.ToString()));
    }

    [Fact]
    public async Task GetStockItemsForExport_answers_a_page_of_products_and_of_sets_with_their_components()
    {
        using var database = new SqlServerStandIn("subiekt", Rows);

        // Page 0 with size 10 takes every exportable item at once.
        var items = (await Data("GetStockItemsForExport", new
        {
            database.ConnectionString, ExportProducts = true, ExportProductsSets = true, PageNumber = 0, PageSize = 10, ProductCommentOwnFieldName = "Uwagi",
            WmsProductSetAsProductOwnFieldName = "Komplet jako towar", WmsProductSetAsProductOwnFieldValue = "tak"
        })).Select(i => i["Entity"]!).ToList();

        // Product 104 is blocked and left out. Product 102 goes as a product because tw_Pole2 is
        // tak, while 103, with nie, goes as a set.
        Assert.Equal(["ProductImport:100", "ProductImport:101", "ProductImport:102", "ProductSetImport:103"],
            items.Select(i => $"{i["$type"]!.ToString().Split(',')[0].Split('.')[^1]}:{i["Reference"]}"));
        // The comment comes from own field 1, named Uwagi in tw_Parametr. The extra barcode comes
        // from tw_KodKreskowy, and the brand is the name of producer 10.
        Assert.Equal(("Chłodzić", "5900000000011", "Hurtownia Napojów"),
            (items[0]["Comment"]!.ToString(), items[0]["_additionalBarcodes"]!.Single()["Barcode"]!.ToString(), items[0]["Brand"]!.ToString()));
        // The components come from the tw_Komplet rows of set 103.
        Assert.Equal(["100:2", "101:1"], items[3]["_productSetComponents"]!.Select(c => $"{c["_productSetComponent"]!["Entity"]!["Reference"]}:{c["Quantity"]}").Order());
    }

    [Fact]
    public async Task GetStockItemsForExport_pages_by_product_when_a_product_has_several_barcodes()
    {
        // A second extra barcode gives product 100 two tw_KodKreskowy rows.
        using var database = new SqlServerStandIn("subiekt", Rows + "INSERT INTO tw_KodKreskowy VALUES (100, '5900000000012');");

        var pages = new List<string>();
        foreach (var pageNumber in new[] { 0, 1 })
        {
            // With page size 1, page 0 must hold product 100 with both barcodes and page 1 must
            // hold product 101, so paging counts products, not barcode rows.
            var page = await Data("GetStockItemsForExport", new { database.ConnectionString, ExportProducts = true, PageNumber = pageNumber, PageSize = 1 });
            pages.Add(string.Join(" ", page.Select(i => $"{i["Entity"]!["Reference"]}:{i["Entity"]!["_additionalBarcodes"]!.Count()}")));
        }

        Assert.Equal(["100:2", "101:0"], pages);
    }

    [Fact]
    public async Task CreateMMDocument_moves_what_the_source_warehouse_holds_through_Sfera_and_creates_the_category()
    {
        using var database = new SqlServerStandIn("subiekt", Rows);

        // The request asks for 10 of product 100, 5 of 101 and 1 of 102, moved from MAG to WMS.
        var result = await Data("CreateMMDocument", new
        {
            database.ConnectionString, OperatorLogin = "Szef", OperatorPassword = "", SourceWarehouseSymbol = "MAG", DestinationWarehouseSymbol = "WMS", Comment = "Do WMS",
            DocumentCategoryName = "Przesunięcia WMS", Positions = new[] { new { ProductId = 100, Quantity = 10 }, new { ProductId = 101, Quantity = 5 }, new { ProductId = 102, Quantity = 1 } }
        });

        var number = $"MM 1/{DateTime.Now.Year}";
        Assert.Equal(number, result["DocumentNumber"]!.ToString());
        // Moved quantities are capped by what MAG holds: 10 of the 50 of product 100, the 3 there
        // are of product 101, and 0 of set 102, which has no stock row.
        Assert.Equal(["100:10", "101:3", "102:0"], result["CreateDocumentPositionsResult"]!.Select(p => $"{p["ProductReference"]}:{p["ProductQuantityMoved"]}"));
        // The document records the comment, operator Szef as issuer, source warehouse 1 and
        // destination warehouse 2.
        Assert.Equal(("Do WMS", "Szef", 1, 2), Assert.Single(await database.Query<(string, string, int, int)>(
            "SELECT dok_Uwagi, dok_Wystawil, dok_MagId, dok_OdbiorcaId FROM dok__Dokument WHERE dok_NrPelny = @number", new { number })));
        // Warehouse 1 drops to 50 - 10 = 40 and 3 - 3 = 0, and warehouse 2 gets new rows for what
        // moved.
        Assert.Equal(["1:100:40", "1:101:0", "2:100:10", "2:101:3"],
            (await database.Query<(int, int, decimal)>("SELECT st_MagId, st_TowId, st_Stan FROM tw_Stan")).Select(s => $"{s.Item1}:{s.Item2}:{s.Item3:0}").Order());
        // Single proves that exactly one category of that name and type 2 was created.
        Assert.Single(await database.Query<int>("SELECT kat_Id FROM sl_Kategoria WHERE kat_Nazwa = @name AND kat_Typ = 2", new { name = "Przesunięcia WMS" }));
    }
}
