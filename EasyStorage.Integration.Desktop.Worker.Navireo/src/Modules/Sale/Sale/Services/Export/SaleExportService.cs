/*
 * Turns flat sale rows from SaleDbService, each row holding document header fields and one
 * product, into sale import entities. ExportSalesWithProducts groups the rows by every header
 * field and sorts the groups by document id. From each group it builds a buyer CustomerImport and
 * a receiver CustomerImport, a SaleImport with one product per row, and the reference that links
 * them. When no Export flag is set, it returns an empty list and does not touch the database.
 */
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Integration.Common.Modules.Sale.Customer;
using EasyStorage.Integration.Common.Modules.Sale.Sale;
using EasyStorage.Integration.Common.Modules.Warehouse.Warehouse;
using EasyStorage.Integration.Common.Shared.ImportEntity;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.Navireo;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Sale.Sale.Models;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Sale.Sale.Services.Db;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Sale.Sale.Services.Export;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Sale.Sale.Services.Export
{
    public class SaleExportService : ISaleExportService
    {
        private readonly SaleDbService _saleDbService;

        public SaleExportService(SaleDbService saleDbService)
        {
            _saleDbService = saleDbService;
        }

        public async Task<List<IImportEntity<SaleImportEntityReference>>> ExportSalesWithProducts(NavireoGetSalesForExportSettings settings)
        {
            // With all four Export flags false, the query is skipped; a single true flag is enough
            // for the query to run.
            if (!settings.ExportMm && !settings.ExportWz && !settings.ExportZk && !settings.ExportRw)
            {
                // OfType changes the empty sequence to the required return type, so the caller
                // gets an empty list and not null.
                return Enumerable.Empty<ImportEntity<SaleImportEntityReference, ISaleImport>>().OfType<IImportEntity<SaleImportEntityReference>>().ToList();
            }

            // The four flags, the two Wms texts and MaxResults are passed to the query unchanged.
            var salesFromDb = await _saleDbService.GetWithProducts(settings.ConnectionString, settings.ExportMm, settings.ExportWz, settings.ExportZk, settings.ExportRw, settings.WmsActionText, settings.SendToWmsText, settings.MaxResults);

            // Rows share a group only when all 21 key fields are equal, so each group stands for
            // one document together with its header. Two rows with the same dok_Id that differ in
            // any key field form two groups with the same reference. Sorting by dok_Id puts the
            // output in ascending document order, and ToList materializes the groups before the
            // projection.
            var sales = salesFromDb
                .GroupBy(p => new
                {
                    p.dok_Id,
                    p.dok_NrPelny,
                    p.dok_DataMag,
                    p.dok_Wystawil,
                    p.mag_Symbol,
                    p.mag_Nazwa,
                    p.CustomerCode,
                    p.ReceiverCode,
                    p.CustomerName,
                    p.CustomerCity,
                    p.CustomerCountryIsoCode,
                    p.CustomerStreet,
                    p.CustomerStreetNumber,
                    p.CustomerPostCode,
                    p.ShippingName,
                    p.ShippingTaxId,
                    p.ShippingCity,
                    p.ShippingCountryIsoCode,
                    p.ShippingStreet,
                    p.ShippingPostCode,
                    p.CustomerTaxId
                })
                .OrderBy(s => s.Key.dok_Id)
                .ToList()
                .Select(p =>
            {
                // The buyer code is the prefix I, the customer code and the document id joined
                // together, so CustomerCode K1 on document 15 gives "I / K1 / 15"; a null or empty
                // code gives a null code. CustomerName fills three positions, and the country,
                // city, street and post code are passed twice, in two blocks.
                var customer = new CustomerImport
                (
                    string.IsNullOrEmpty
                    (
                        p.Key.CustomerCode
                    ) ? null : $"I / {p.Key.CustomerCode} / {p.Key.dok_Id}",
                    p.Key.CustomerName, null, null, null,
                    p.Key.CustomerName, null, null, p.Key.CustomerTaxId,
                    p.Key.CustomerCountryIsoCode,
                    p.Key.CustomerCity,
                    p.Key.CustomerStreet,
                    p.Key.CustomerPostCode,
                    p.Key.CustomerName, null, null,
                    p.Key.CustomerCountryIsoCode,
                    p.Key.CustomerCity,
                    p.Key.CustomerStreet,
                    p.Key.CustomerPostCode,
                    null, null
                );

                // The receiver is built the same way from the Shipping fields with prefix S, so
                // ReceiverCode R2 on document 15 gives "S / R2 / 15". Because both codes include
                // the document id, the same customer on two documents gets two different codes.
                var shipping = new CustomerImport
                (
                    string.IsNullOrEmpty
                    (
                        p.Key.ReceiverCode
                    ) ? null : $"S / {p.Key.ReceiverCode} / {p.Key.dok_Id}",
                    p.Key.ShippingName, null, null, null,
                    p.Key.ShippingName, null, null, p.Key.ShippingTaxId,
                    p.Key.ShippingCountryIsoCode,
                    p.Key.ShippingCity,
                    p.Key.ShippingStreet,
                    p.Key.ShippingPostCode,
                    p.Key.ShippingName, null, null,
                    p.Key.ShippingCountryIsoCode,
                    p.Key.ShippingCity,
                    p.Key.ShippingStreet,
                    p.Key.ShippingPostCode,
                    null, null
                );
                // The reference holds the document id as a string and the full document number;
                // its third value is null.
                var reference = new SaleImportEntityReference(p.Key.dok_Id.ToString(), p.Key.dok_NrPelny, null);
                // The notes text combines every row's dok_Uwagi and dok_DoDokNrPelny and removes
                // duplicates before joining with ", " through JoinByIfNotNull; two rows that both
                // have Uwagi "A" and DoDokNrPelny "Z/1" reduce to the two values A and Z/1. Each
                // row becomes one SaleProductImport built from ob_TowId, tw_PodstKodKresk,
                // tw_Symbol and ob_IloscMag. The warehouse list holds only the group's warehouse,
                // with mag_Symbol as a string, and the source type is always navireo.
                return new ImportEntity<SaleImportEntityReference, ISaleImport>(
                    reference,
                    new SaleImport(
                        reference,
                        p.Key.dok_NrPelny,
                        p.Key.dok_DataMag,
                        null,
                        p.Select(ss => ss.dok_Uwagi)
                        .Concat(p.Select(ss => ss.dok_DoDokNrPelny))
                        .Distinct()
                        .JoinByIfNotNull
                        (
                            ", "
                        ),
                        p.Key.dok_Wystawil,
                        SaleTypeImport.Normal,
                        [
                            new WarehouseImport(p.Key.mag_Symbol.ToString(), p.Key.mag_Nazwa)
                        ],
                        customer,
                        shipping,
                        p.Select(pr => new SaleProductImport(
                            pr.ob_TowId, pr.tw_PodstKodKresk, pr.tw_Symbol, pr.ob_IloscMag, null, null)
                        ).OfType<ISaleStockItemImport>().ToList(),
                        null,
                        new SaleSourceTypeImport("navireo", "navireo"),
                        null,
                        null,
                        null,
                        null,
                        false,
                        false
                    )
                );
            }
            ).OfType<IImportEntity<SaleImportEntityReference>>().ToList();
            // The list holds one entity per group, in ascending dok_Id order.
            return sales;
        }
    }
}
