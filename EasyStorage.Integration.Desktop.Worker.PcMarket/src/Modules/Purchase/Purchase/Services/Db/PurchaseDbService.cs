/*
 * Reads PcMarket purchase documents that are flagged for sending to the WMS, and writes the WMS
 * outcome back onto them. GetWithProducts first picks a bounded set of eligible document ids in a
 * CTE, then returns one flat row per product line of those documents. UpdateEsState writes the
 * state, number and action text fields of a document. A filled number field keeps that document
 * out of later reads. All these text fields live in dbo.TekstDok, keyed by document id and
 * Znaczenie.
 */
using Dapper;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Modules.Purchase.Purchase;
using EasyStorage.Integration.Common.Shared.Consts;
using EasyStorage.Integration.Desktop.Worker.PcMarket.Modules.Purchase.Purchase.Models;
using Microsoft.Data.SqlClient;
using PurchaseStateResource = EasyStorage.Common.Modules.Purchase.Purchase.Resources.PurchaseState;

namespace EasyStorage.Integration.Desktop.Worker.PcMarket.Modules.Purchase.Purchase.Services.Db
{
    public class PurchaseDbService
    {
        /// <summary>
        /// These are the Znaczenie values of the action, state and number text fields. The read
        /// filters on the action and number fields, and UpdateEsState writes all three.
        /// </summary>
        private const int PurchaseActionFieldId = 71;
        private const int PurchaseStateFieldId = 72;
        private const int PurchaseNumberFieldId = 73;
        private const int PurchaseDocumentTypeId = 2;

        public async Task<List<PurchaseWithProductDbModel>> GetWithProducts(
            string connectionString,
            string sendToWmsText,
            List<string> importProductsGroupsToIgnore,
            int maxResults)
        {
            // The CTE selects at most maxResults distinct document ids. The int is formatted
            // straight into TOP, so 50 gives "top 50". The joins to lines and products repeat an
            // id once per line, and DISTINCT collapses those repeats before TOP counts.
            var purchaseIdsSubquery = $@"
                WITH PurchaseIds_CTE (Id)
                AS
                (
                    select distinct top {maxResults} d.DokId 'Id'
                    from [dbo].[Dok] d
                    left join dbo.TekstDok tda ON d.DokId = tda.DokId AND tda.Znaczenie = @purchaseActionFieldId
                    left join dbo.TekstDok tdn ON d.DokId = tdn.DokId AND tdn.Znaczenie = @purchaseNumberFieldId
                    left join dbo.PozDok pd on d.DokId = pd.DokId
                    left join dbo.Towar t on t.TowId = pd.TowId
                    left join dbo.Asort a on a.AsId = t.AsId
                    /**where**/
                )";

            var purchaseIdsQuery = new SqlBuilder();

            purchaseIdsQuery.Where("d.TypDok = @purchaseDocumentTypeId");
            purchaseIdsQuery.Where("tda.Tekst = @sendToWmsText");
            purchaseIdsQuery.Where("(tdn.Tekst IS NULL OR tdn.Tekst = '')");
            purchaseIdsQuery.Where("(a.Nazwa is null or a.Nazwa not in @importProductsGroupsToIgnore) ");

            var purchaseIdsQueryTemplate = purchaseIdsQuery.AddTemplate(purchaseIdsSubquery);

            // Produces one row per product line of each chosen id. Lines whose product is not type
            // 0 and active, or whose group is ignored, drop out, so a document with no remaining
            // lines yields no rows. Supplier street is NULL if either Ulica or NrDomu is NULL.
            var query = @"
                    SELECT 
                        d.DokId AS Reference,
                        d.NrDok AS Number,
                        tdo.Tekst AS Comment,
                        d.MagId AS WarehouseReference,
                        k.KontrId AS SupplierReference,
                        k.Nazwa AS SupplierName,
                        isnull(kkr.Kod, kkr.Nazwa) AS SupplierCountry,
                        k.Ulica + ' ' + k.NrDomu AS SupplierStreet,
                        k.Kod AS SupplierPostCode,
                        k.Miasto AS SupplierCity,
                        k.Telefon AS SupplierPhoneNumber,
                        k.Nip AS SupplierTaxId,
                        t.TowId AS ProductId,
                        t.Kod AS ProductCode,
                        t.Kod AS ProductBarcode,
                        pd.IloscPlus AS ProductQuantity
                    FROM dbo.Dok d 
                    inner join PurchaseIds_CTE PIds on d.DokId = PIds.Id
                    LEFT JOIN dbo.DokKontr dk ON d.DokId = dk.DokId
                    LEFT JOIN dbo.Kontrahent k ON k.KontrId = dk.KontrId
                    LEFT JOIN dbo.Kraj kkr ON k.KontrKrajId = kkr.KrajId
                    LEFT JOIN dbo.TekstDok tdo ON d.DokId = tdo.DokId AND tdo.Znaczenie = 17 -- Opis 
                    LEFT JOIN dbo.Rozlicza r ON r.RozliczanyDokId = d.DokId AND r.DokId = (SELECT MIN(r2.DokId) FROM dbo.Rozlicza r2 WHERE r2.RozliczanyDokId = d.DokId)
                    LEFT JOIN dbo.Dok invoice ON r.DokId = invoice.DokId
                    INNER JOIN dbo.PozDok pd ON d.DokId = pd.DokId
                    INNER JOIN dbo.Towar t ON pd.TowId = t.TowId AND t.TypTowaru = 0 and t.Aktywny = 1 --TODO change hardcoded value to some enum
                    LEFT JOIN dbo.Asort a ON a.AsId = t.AsId
                    WHERE (a.Nazwa is null or a.Nazwa not in @importProductsGroupsToIgnore)";

            var mainQueryTemplate = new SqlBuilder().AddTemplate(query);

            // The CTE text must come directly before the SELECT that uses it, so the two templates
            // are simply concatenated.
            var sqlQuery = purchaseIdsQueryTemplate.RawSql + mainQueryTemplate.RawSql;

            await using var connection = new SqlConnection(connectionString);
            await connection.OpenAsync();

            // Dapper expands importProductsGroupsToIgnore into one parameter per item for both NOT
            // IN tests.
            var events = connection
                .Query<PurchaseWithProductDbModel>(sqlQuery,
                    new
                    {
                        purchaseDocumentTypeId = PurchaseDocumentTypeId,
                        purchaseActionFieldId = PurchaseActionFieldId,
                        purchaseNumberFieldId = PurchaseNumberFieldId,
                        sendToWmsText,
                        importProductsGroupsToIgnore
                    });

            return events.ToList();
        }

        /// <summary>
        /// Writes the localized state, the delivery number and the in-WMS action text, in that
        /// order. Each write uses its own connection and there is no shared transaction, so an
        /// exception in a later write leaves the earlier writes in place. Each write returns true
        /// or throws, so the result is true whenever this method returns.
        /// </summary>
        public async Task<bool> UpdateEsState(string connectionString, int pzId, string deliveryNumber, PurchaseState purchaseState)
        {
            var updateStateResult =
                await UpdateTextFieldValue(connectionString, pzId, PurchaseStateFieldId, ResourceExtensions.GetLocalizedString(PurchaseStateResource.ResourceManager, purchaseState));

            var updateNumberResult =
                await UpdateTextFieldValue(connectionString, pzId, PurchaseNumberFieldId, deliveryNumber);

            var updateActionResult = await UpdateTextFieldValue(connectionString, pzId, PurchaseActionFieldId, ImportConsts.GetInWmsTextDefault());

            return updateStateResult && updateNumberResult && updateActionResult;
        }

        /// <summary>
        /// Performs an upsert keyed by document id and Znaczenie. It inserts a row if none exists;
        /// otherwise it sets the text of every matching row.
        /// </summary>
        private async Task<bool> UpdateTextFieldValue(string connectionString, int dokId, int textFieldId, string value)
        {
            await using var connection = new SqlConnection(connectionString);
            await connection.OpenAsync();

                await connection.ExecuteAsync(@"
                IF NOT EXISTS(SELECT 1 FROM dbo.TekstDok WHERE DokId = @id AND Znaczenie = @fieldId) 
                BEGIN
                    INSERT INTO dbo.TekstDok(DokId, Znaczenie, Tekst) VALUES(@id, @fieldId, @value)
                END
                ELSE
                BEGIN
                
                    UPDATE dbo.TekstDok 
                    SET Tekst = @value
                    WHERE DokId = @id
                    AND Znaczenie = @fieldId
                
                END
            ",
                new
                {
                    id = dokId,
                    fieldId = textFieldId,
                    value = value
                });

                return true;
        }
    }
}
