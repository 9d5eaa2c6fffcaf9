/*
 * Collects sale-side documents (sale, order, warehouse and complaint documents) from four database
 * services as flat rows, one row per product line, and turns them into one sale import entity per
 * document. A shared budget, settings.MaxResults, limits how many distinct documents the sources
 * return together. Each source after the first is queried with what remains. The rows are then
 * regrouped by document id and type. Header data such as customers, warehouse, comment and amount
 * comes from each document's first row. Lines are regrouped by line document id and line number.
 * DocumentMetadataService maps each document type to a reference type and a source type.
 */
using EasyStorage.Integration.Common.Modules.Dispatch.Carrier;
using EasyStorage.Integration.Common.Modules.Sale.Customer;
using EasyStorage.Integration.Common.Modules.Sale.Sale;
using EasyStorage.Integration.Common.Modules.Warehouse.Warehouse;
using EasyStorage.Integration.Common.Shared.ImportEntity;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.XL;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Document;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Models;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Services.Db.ComplaintDocument;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Services.Db.OrderDocument;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Services.Db.SaleDocument;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Services.Db.WarehouseDocument;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Services.Export;

public class SaleExportService
{
    /// <summary>
    /// Each of the four db services reads one kind of document and returns rows that can be added
    /// to one list, so their results are merged before grouping.
    /// </summary>
    private readonly SaleDocumentExportDbService _saleDocumentExportDbService;
    private readonly OrderDocumentExportDbService _orderDocumentExportDbService;
    private readonly WarehouseDocumentExportDbService _warehouseDocumentExportDbService;
    private readonly ComplaintDocumentExportDbService _complaintDocumentExportDbService;
    /// <summary>
    /// Used only to map a document type to the reference type and to the sale source type.
    /// </summary>
    private readonly DocumentMetadataService _documentMetadataService;

    public SaleExportService(SaleDocumentExportDbService saleDocumentExportDbService,
        OrderDocumentExportDbService orderDocumentExportDbService,
        WarehouseDocumentExportDbService warehouseDocumentExportDbService,
        ComplaintDocumentExportDbService complaintDocumentExportDbService,
        DocumentMetadataService documentMetadataService)
    {
        _saleDocumentExportDbService = saleDocumentExportDbService;
        _orderDocumentExportDbService = orderDocumentExportDbService;
        _warehouseDocumentExportDbService = warehouseDocumentExportDbService;
        _complaintDocumentExportDbService = complaintDocumentExportDbService;
        _documentMetadataService = documentMetadataService;
    }

    /// <summary>
    /// Returns sales in ascending document id order. A MaxResults of zero or less still runs the
    /// sale query with that value, while every later source is skipped by its maxResults &gt; 0
    /// gate.
    /// </summary>
    public async Task<List<IImportEntity<SaleImportEntityReference>>> ExportSalesProducts(
        XLGetSalesForExportSettings settings)
    {
        // Working copy of the budget: the sale query receives the full value, and only the gates
        // and queries that follow read the reduced one.
        var maxResults = settings.MaxResults;

        var salesWithProducts = await _saleDocumentExportDbService.GetWithProducts(settings.ConnectionString,
            settings.ExportWz, settings.ExportFsWithoutWz, settings.ExportMM, settings.ExportRw,
            settings.WmsActionText, settings.SendToWmsText, maxResults, settings.WmsProductSetAsProductAttributeName,
            settings.WmsProductSetAsProductAttributeValue);
        // Each query returns one row per product line, so the budget counts distinct documents by
        // id and type, not rows. For example, 3 documents with 10 lines each use 3 of a MaxResults
        // of 50, leaving 47.
        maxResults -= salesWithProducts.GroupBy(s => new { s.DocumentId, s.DocumentType }).Count();

        // Sources are tried in a fixed order: sales, then orders, warehouse moves and complaints.
        // When the budget is small, earlier sources take it all and later ones return nothing this
        // run.
        if (settings.ExportZs && maxResults > 0)
        {
            // Order rows are appended to the same list, so the next budget calculation counts them
            // as well.
            salesWithProducts.AddRange(await _orderDocumentExportDbService.GetWithProducts(settings.ConnectionString,
                settings.WmsActionText, settings.SendToWmsText, maxResults, settings.WmsProductSetAsProductAttributeName,
                settings.WmsProductSetAsProductAttributeValue));
        }

        // The remaining budget is recomputed from the full MaxResults over everything gathered so
        // far. Each later source only gets what is left, and is skipped once nothing is left.
        maxResults = settings.MaxResults - salesWithProducts.GroupBy(s => new { s.DocumentId, s.DocumentType })
            .Count();
        if (settings.ExportWm && maxResults > 0)
        {
            // ExportWm is both the gate above and an argument of the warehouse query.
            salesWithProducts.AddRange(
                await _warehouseDocumentExportDbService.GetWithProducts(settings.ConnectionString,
                    settings.WmsActionText, settings.SendToWmsText, settings.ExportWm, maxResults,
                    settings.WmsProductSetAsProductAttributeName, settings.WmsProductSetAsProductAttributeValue));
        }

        // Recounted so the complaint query sees the documents of all three earlier sources.
        // Example: a MaxResults of 50 with 20 sale, 25 order and 3 warehouse documents leaves 2
        // for complaints.
        maxResults = settings.MaxResults - salesWithProducts.GroupBy(s => new { s.DocumentId, s.DocumentType })
            .Count();
        if (settings.ExportRls && maxResults > 0)
        {
            salesWithProducts.AddRange(await _complaintDocumentExportDbService.GetWithProducts(
                settings.ConnectionString, settings.WmsActionText, settings.SendToWmsText, maxResults,
                settings.WmsProductSetAsProductAttributeName, settings.WmsProductSetAsProductAttributeValue));
        }

        // Rows are grouped back into one entity per document and ordered by id. Header fields come
        // from the group's first row, because they repeat on every line row.
        return salesWithProducts.GroupBy(p => new { p.DocumentId, p.DocumentType })
            .OrderBy(s => s.Key.DocumentId).ToList()
            .Select(s =>
            {
                // The grouping key includes the document type, so documents from different sources
                // that share an id stay separate entities.
                var first = s.First();
                // The reference carries the document id as text, the document number, and the
                // reference type mapped from the document type. The same reference object is also
                // passed into the SaleImport below.
                var reference = new SaleImportEntityReference(s.Key.DocumentId.ToString(), first.DocumentNumber,
                    _documentMetadataService.GetDocumentReferenceType(s.Key.DocumentType));
                // The invoice customer's name fills both the customer name and the invoice company
                // name; no email or phone is set for this customer.
                var invoiceCustomer = new CustomerImport(first.InvoiceCustomerCode, first.InvoiceCustomerName,
                    invoiceCompanyName: first.InvoiceCustomerName, invoiceTaxId: first.InvoiceCustomerTaxId,
                    invoiceAddressCountryIsoCode: first.InvoiceCustomerCountryIsoCode, invoiceAddressCity: first.InvoiceCustomerCity,
                    invoiceAddressStreet: first.InvoiceCustomerStreet, invoiceAddressPostCode: first.InvoiceCustomerPostCode);
                // An order's one-time address, when it has one, is where it ships to.
                var shippingCustomer = first.OneTimeShippingCustomerCode != null
                    ? new CustomerImport(first.OneTimeShippingCustomerCode, first.OneTimeShippingCustomerName,
                        first.OneTimeShippingCustomerEmail, first.OneTimeShippingCustomerPhoneNumber,
                        shippingCompanyName: first.OneTimeShippingCustomerName, shippingAddressCountryIsoCode: first.OneTimeShippingCustomerCountryIsoCode,
                        shippingAddressCity: first.OneTimeShippingCustomerCity, shippingAddressStreet: first.OneTimeShippingCustomerStreet,
                        shippingAddressPostCode: first.OneTimeShippingCustomerPostCode, pickupPointId: first.OneTimeShippingCustomerPickupPointId)
                    : new CustomerImport(first.ShippingCustomerCode, first.ShippingCustomerName,
                        shippingCompanyName: first.ShippingCustomerName, shippingAddressCountryIsoCode: first.ShippingCustomerCountryIsoCode,
                        shippingAddressCity: first.ShippingCustomerCity, shippingAddressStreet: first.ShippingCustomerStreet,
                        shippingAddressPostCode: first.ShippingCustomerPostCode);
                // Only the first row is read: its PaymentType1, or its PaymentType2 when that is
                // null. A later row's value never replaces a null here, and a null result leaves
                // the payment list null rather than empty.
                var paymentType = s.Select(pt1 => pt1.PaymentType1).FirstOrDefault()
                    ?? s.Select(pt2 => pt2.PaymentType2).FirstOrDefault();
                // Unlike the payment type, every row is scanned and blank values are skipped. For
                // example, rows with " ", null and " Courier " yield "Courier".
                var deliveryMethod = s.Select(d => d.DeliveryMethod).Select(x => x?.Trim())
                    .Where(x => !string.IsNullOrEmpty(x)).FirstOrDefault();
                // The nulls and the fixed Normal sale type are positional arguments of SaleImport.
                // The warehouse list holds exactly the first row's warehouse, the carrier service
                // uses the delivery method for both of its values, and the amount comes from the
                // first row.
                return new ImportEntity<SaleImportEntityReference, ISaleImport>(reference, new SaleImport(
                    reference,
                    first.DocumentNumber,
                    first.CreateDate,
                    null,
                    first.Comment,
                    first.ResponsiblePerson,
                    SaleTypeImport.Normal,
                    [new WarehouseImport(first.WarehouseSymbol, first.WarehouseName)],
                    invoiceCustomer,
                    shippingCustomer,
                    s.GroupBy(pr => new { pr.ProductLineDocumentId, pr.ProductLineNo }).Select(pr =>
                    {
                        // Rows that repeat one line, keyed by line document id and line number,
                        // collapse into one item whose data comes from the first of them.
                        var subject = pr.First();
                        ISaleStockItemImport stockItem = null;
                        // A line whose type is neither product nor product set still gets exported as
                        // an unknown item instead of being dropped.
                        if (subject.StockItemType == StockItemTypeEnum.Product)
                        {
                            stockItem = new SaleProductImport(subject.ProductGid, subject.ProductBarcode,
                                subject.ProductCode, subject.Quantity);
                        }
                        else if (subject.StockItemType == StockItemTypeEnum.ProductSet)
                        {
                            stockItem = new SaleProductSetImport(subject.ProductGid, subject.ProductBarcode,
                                subject.ProductCode, subject.Quantity);
                        }
                        else
                        {
                            stockItem = new SaleUnknownStockItemImport(subject.ProductGid, subject.ProductBarcode,
                                subject.ProductCode, subject.Quantity);
                        }

                        // Returned as the interface type so that the three item kinds share one
                        // list.
                        return stockItem;
                    }).ToList(),
                    deliveryMethod == null ? null : new CarrierServiceTypeImport(deliveryMethod, deliveryMethod),
                    GetSaleSourceType(s.Key.DocumentType),
                    null,
                    null,
                    paymentType == null ? null : [paymentType],
                    new AmountModel { Value = first.AmountValue, Currency = first.AmountCurrency }));
            }).OfType<IImportEntity<SaleImportEntityReference>>().ToList();
    }

    /// <summary>
    /// The same value fills both arguments of the source type.
    /// </summary>
    private SaleSourceTypeImport GetSaleSourceType(XlEntityTypeEnum documentEntityType)
    {
        var sourceType = _documentMetadataService.GetDocumentSourceType(documentEntityType);
        return new SaleSourceTypeImport(sourceType, sourceType);
    }
}
