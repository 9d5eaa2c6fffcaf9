/*
 * Builds the import entities for every Subiekt sale document chosen for export. The database
 * service returns one row per document line, with the document header repeated on each row. The
 * rows are grouped by those header columns into one sale per document, ordered by document id.
 * Each sale gets a buyer, a receiver, a single warehouse, a description and one stock item per
 * row. GetDocumentReferenceType maps the Subiekt document type to the reference string on each
 * sale.
 */
using Dapper;
using EasyStorage.Integration.Common.Modules.Sale.Customer;
using EasyStorage.Integration.Common.Modules.Sale.Sale;
using EasyStorage.Integration.Common.Modules.Shared;
using EasyStorage.Integration.Common.Modules.Warehouse.Warehouse;
using EasyStorage.Integration.Common.Shared.ImportEntity;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Enums;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Sale.Sale.Models;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Sale.Sale.Services.Db;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.Subiekt;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Sale.Sale.Services.Export;

public class SaleExportService
{
    private readonly SaleDbService _saleDbService;

    public SaleExportService(SaleDbService saleDbService)
    {
        _saleDbService = saleDbService;
    }

    public async Task<List<IImportEntity<SaleImportEntityReference>>> ExportSalesWithProducts(
     SubiektGetSalesForExportSettings settings
 )
    {
        // The settings pick which document kinds (MM, WZ, ZK, RW) are exported. They also give the
        // WMS action and send-to-WMS texts, the field that marks a product set as an own product,
        // and a row limit. Every row is queried from the given connection string.
        return (await _saleDbService.GetWithStockItems(
            settings.ConnectionString,
            settings.ExportMm,
            settings.ExportWz,
            settings.ExportZk,
            settings.ExportRw,
            settings.WmsActionText,
            settings.SendToWmsText,
            settings.WmsProductSetAsProductOwnFieldName,
            settings.WmsProductSetAsProductOwnFieldValue,
            settings.MaxResults
            ))
            .GroupBy(p => new
            {
                dok_Id = p.dok_Id,
                dok_Typ = p.dok_Typ,
                dok_NrPelny = p.dok_NrPelny,
                dok_DataMag = p.dok_DataMag,
                dok_Wystawil = p.dok_Wystawil,
                mag_Nazwa = p.mag_Nazwa,
                mag_Symbol = p.mag_Symbol,
                CustomerCode = p.CustomerCode,
                ReceiverCode = p.ReceiverCode,
                CustomerName = p.CustomerName,
                CustomerCity = p.CustomerCity,
                CustomerCountryIsoCode = p.CustomerCountryIsoCode,
                CustomerStreet = p.CustomerStreet,
                CustomerStreetNumber = p.CustomerStreetNumber,
                CustomerPostCode = p.CustomerPostCode,
                CustomerPhoneNumber = p.CustomerPhoneNumber,
                ShippingName = p.ShippingName,
                ShippingTaxId = p.ShippingTaxId,
                ShippingPhoneNumber = p.ShippingPhoneNumber,
                ShippingCity = p.ShippingCity,
                ShippingCountryIsoCode = p.ShippingCountryIsoCode,
                ShippingStreet = p.ShippingStreet,
                ShippingPostCode = p.ShippingPostCode,
                CustomerTaxId = p.CustomerTaxId,
                dok_Uwagi = p.dok_Uwagi
            })
            .OrderBy(s => s.Key.dok_Id).ToList()
            .Select(p =>
            {
                // The buyer code is qualified by document id: customer "K1" on document 42 becomes
                // "I / K1 / 42". An empty code gives a null code. The customer name is passed in
                // several argument positions, and country, city, street and post code are each
                // passed twice.
                CustomerImport? customerImport = new(string.IsNullOrEmpty(p.Key.CustomerCode) ? null : $"I / {p.Key.CustomerCode} / {p.Key.dok_Id}", p.Key.CustomerName, null, p.Key.CustomerPhoneNumber, null, p.Key.CustomerName, null, null, p.Key.CustomerTaxId, p.Key.CustomerCountryIsoCode, p.Key.CustomerCity, p.Key.CustomerStreet, p.Key.CustomerPostCode, p.Key.CustomerName, null, null, p.Key.CustomerCountryIsoCode, p.Key.CustomerCity, p.Key.CustomerStreet, p.Key.CustomerPostCode, null, null);

                // The receiver uses the shipping columns with an "S / " prefix, so receiver "K1"
                // on document 42 becomes "S / K1 / 42". Here the phone number goes in a later
                // argument position than the buyer's phone.
                CustomerImport? customerReceiverImport = new(string.IsNullOrEmpty(p.Key.ReceiverCode) ? null : $"S / {p.Key.ReceiverCode} / {p.Key.dok_Id}", p.Key.ShippingName, null, null, null, p.Key.ShippingName, null, null, p.Key.ShippingTaxId, p.Key.ShippingCountryIsoCode, p.Key.ShippingCity, p.Key.ShippingStreet, p.Key.ShippingPostCode, p.Key.ShippingName, null, null, p.Key.ShippingCountryIsoCode, p.Key.ShippingCity, p.Key.ShippingStreet, p.Key.ShippingPostCode, p.Key.ShippingPhoneNumber, null);

                // The document id becomes the string reference, with the full number and the
                // mapped type. The same reference object is used for both the entity wrapper and
                // the sale.
                var saleImportEntityReference = new SaleImportEntityReference(p.Key.dok_Id.ToString(), p.Key.dok_NrPelny, GetDocumentReferenceType(p.Key.dok_Typ));

                return new ImportEntity<SaleImportEntityReference, ISaleImport>(
                    saleImportEntityReference,
                    new SaleImport(
                        saleImportEntityReference,
                        p.Key.dok_NrPelny,
                        p.Key.dok_DataMag,
                        null,
                        $"{(string.IsNullOrWhiteSpace(p.Key.dok_Uwagi) ? string.Empty : p.Key.dok_Uwagi + Environment.NewLine)}{String.Join(", ", p.Select(s => s.dok_DoDokNrPelny).Distinct())}",
                        p.Key.dok_Wystawil,
                        SaleTypeImport.Sale,
                        new List<IWarehouseImport>()
                        {
                            new WarehouseImport(p.Key.mag_Symbol.ToString(), p.Key.mag_Nazwa)
                        },
                        customerImport,
                        customerReceiverImport,
                        p.Select(pr =>
                        {
                            ISaleStockItemImport? saleStockItemImport = null;
                            // Each row gives one item with its stock id, main barcode, symbol and
                            // warehouse quantity. Rows that are neither a product nor a product
                            // set become unknown stock items rather than being dropped.
                            if (pr.StockType == SubiektStockItemType.Product)
                            {
                                saleStockItemImport = new SaleProductImport(pr.ob_TowId, pr.tw_PodstKodKresk, pr.tw_Symbol, pr.ob_IloscMag, null, null);
                            }
                            else if (pr.StockType == SubiektStockItemType.ProductSet)
                            {
                                saleStockItemImport = new SaleProductSetImport(pr.ob_TowId, pr.tw_PodstKodKresk, pr.tw_Symbol, pr.ob_IloscMag, null, null);
                            }
                            else
                            {
                                saleStockItemImport = new SaleUnknownStockItemImport(pr.ob_TowId, pr.tw_PodstKodKresk, pr.tw_Symbol, pr.ob_IloscMag, null, null);
                            }
                            return saleStockItemImport;
                        }
                        ).OfType<ISaleStockItemImport>().ToList(),
                        null,
                        new SaleSourceTypeImport("subiekt", "subiekt"),
                        null,
                        null,
                        null,
                        null,
                        false,
                        false
                    )
                );
            })
            .OfType<IImportEntity<SaleImportEntityReference>>()
            .ToList();
    }

    /// <summary>
    /// The returned strings use mixed casing: "zk" and "wz" are lowercase, while "Rw" and "Mm" are
    /// capitalised. Code that compares them, such as the "zk" check on verified sales, must match
    /// the case exactly.
    /// </summary>
    private string GetDocumentReferenceType(SubiektDocumentType dok_Typ)
    {
        if (dok_Typ == SubiektDocumentType.Zk)
        {
            return "zk";
        }
        else if (dok_Typ == SubiektDocumentType.Rw)
        {
            return "Rw";
        } 
        else if (dok_Typ == SubiektDocumentType.Mm)
        {
            return "Mm";
        }
        // Every type other than Zk, Rw and Mm, including Wz, falls through to "wz".
        return "wz";
    }
}
