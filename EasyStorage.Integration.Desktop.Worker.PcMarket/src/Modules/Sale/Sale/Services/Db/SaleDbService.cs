/*
 * Reads PcMarket sale documents (document type 5) that are flagged for sending to the WMS, and
 * writes the WMS outcome back onto them. GetWithProducts picks a bounded set of eligible document
 * ids in a CTE, then returns one flat row per product line, with shipping and invoice customer
 * data. UpdateEsState writes the state, number and action text fields into dbo.TekstDok. A filled
 * number field keeps that document out of later reads.
 */
namespace EasyStorage.Integration.Desktop.Worker.PcMarket.Modules.Sale.Sale.Services.Db;

using Dapper;

using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Modules.Sale.Sale;
using EasyStorage.Integration.Desktop.Worker.PcMarket.Modules.Sale.Sale.Models;

using Microsoft.Data.SqlClient;

public class SaleDbService
{
    /// <summary>
    /// These Znaczenie values are the same as for purchases. Sale and purchase documents are told
    /// apart only by SaleDocumentTypeId.
    /// </summary>
    private const int SaleActionFieldId = 71;
    private const int SaleStateFieldId = 72;
    private const int SaleNumberFieldId = 73;
    private const int SaleDocumentTypeId = 5;

    public async Task<List<SaleWithProductDbModel>> GetWithProducts(
        string connectionString,
        string sendToWmsText,
        List<string> importProductsGroupsToIgnore,
        int maxResults)
    {
        // Selects at most maxResults distinct document ids, with the int formatted into TOP, so
        // 100 gives "top 100". The line and product joins repeat an id once per line, and DISTINCT
        // collapses those repeats before TOP counts.
        var sidsCTE = $@"
                WITH SaleIds_CTE (Id)
                AS
                (
                    select distinct top {maxResults} d.DokId 'Id'
                    from [dbo].[Dok] d
                    left join dbo.TekstDok tda ON d.DokId = tda.DokId AND tda.Znaczenie = @saleActionFieldId
                    left join dbo.TekstDok tdn ON d.DokId = tdn.DokId AND tdn.Znaczenie = @saleNumberFieldId
                    left join dbo.PozDok pd on d.DokId = pd.DokId
                    left join dbo.Towar t on t.TowId = pd.TowId
                    left join dbo.Asort a on a.AsId = t.AsId
                    /**where**/
                )";

        var cteBuilder = new SqlBuilder();
        cteBuilder.Where("d.TypDok = @saleDocumentTypeId");
        cteBuilder.Where("tda.Tekst = @sendToWmsText");
        cteBuilder.Where("(tdn.Tekst IS NULL OR tdn.Tekst = '')");
        cteBuilder.Where("(a.Nazwa is null or a.Nazwa not in @importProductsGroupsToIgnore) ");
        var ctePart = cteBuilder.AddTemplate(sidsCTE);

        // Produces one row per product line. The shipping customer comes from DokKontr, and the
        // invoice customer comes from DokDodKth with Znaczenie 1. A missing payer gives NULL
        // invoice columns. ProductCode is the product name here, and ProductBarcode is its code.
        // Each DokKontr row linked to a document repeats all of that document's line rows.
        var mainTemplate = @"
                    SELECT 
                        d.DokId AS Reference,
                        d.NrDok AS Number,
                        d.Data AS CreateDate,
                        tdo.Tekst AS Comment,
                        d.MagId AS WarehouseReference,
                        ko.KontrId AS ShippingCustomerCode,
                        ko.Nazwa AS ShippingCustomerName,
                        kokr.Kod AS ShippingCustomerCountryIsoCode,
                        ko.Ulica + ' ' + ko.NrDomu  AS ShippingCustomerStreet,
                        ko.Miasto AS ShippingCustomerCity,
                        ko.Kod AS ShippingCustomerPostCode,
                        ko.Telefon AS ShippingCustomerPhoneNumber,
                        ko.Nip AS ShippingCustomerTaxId,
                        kp.KontrId AS InvoiceCustomerCode,
                        kp.Nazwa AS InvoiceCustomerName,
                        kpkr.Kod AS InvoiceCustomerCountryIsoCode,
                        kp.Ulica + ' ' + kp.NrDomu AS InvoiceCustomerStreet,
                        kp.Miasto AS InvoiceCustomerCity,
                        kp.Kod AS InvoiceCustomerPostCode,
                        kp.Telefon AS InvoiceCustomerPhoneNumber,
                        kp.Nip AS InvoiceCustomerTaxId,
                        t.TowId AS ProductId,
                        t.Nazwa AS ProductCode,
                        t.Kod AS ProductBarcode,
                        pd.IloscPlus AS ProductQuantity
                    FROM dbo.Dok d 
                    inner join SaleIds_CTE SIds on d.DokId = SIds.Id
                    LEFT JOIN dbo.TekstDok tdn ON d.DokId = tdn.DokId AND tdn.Znaczenie = @saleNumberFieldId
                    LEFT JOIN dbo.DokKontr dk ON d.DokId = dk.DokId
                    LEFT JOIN dbo.Kontrahent ko ON ko.KontrId = dk.KontrId
                    LEFT JOIN dbo.Kraj kokr ON ko.KontrKrajId = kokr.KrajId
                    LEFT JOIN dbo.DokDodKth ddk ON ddk.DokId = d.DokId AND ddk.Znaczenie = 1 -- Platnik TODO change hardcoded value to some enum
                    LEFT JOIN dbo.Kontrahent kp ON ddk.KontrId = kp.KontrId 
                    LEFT JOIN dbo.Kraj kpkr ON kp.KontrKrajId = kpkr.KrajId
                    LEFT JOIN dbo.TekstDok tdo ON d.DokId = tdo.DokId AND tdo.Znaczenie = 17 -- Opis TODO change hardcoded value to some enum
                    INNER JOIN dbo.PozDok pd ON d.DokId = pd.DokId
                    INNER JOIN dbo.Towar t ON pd.TowId = t.TowId AND t.TypTowaru = 0 AND t.Aktywny = 1 --TODO change hardcoded value to some enum
                    LEFT JOIN dbo.Asort a ON a.AsId = t.AsId
                    /**where**/";

        var mainBuilder = new SqlBuilder();
        // The CTE admits a document if one kept line exists, so the remaining lines still need
        // this filter here.
        mainBuilder.Where("(a.Nazwa is null or a.Nazwa not in @importProductsGroupsToIgnore)");
        var mainPart = mainBuilder.AddTemplate(mainTemplate);

        // The CTE text must come directly before the SELECT that uses it. The newline only
        // separates the two parts.
        var sql = $"{ctePart.RawSql}{Environment.NewLine}{mainPart.RawSql}";

        await using var connection = new SqlConnection(connectionString);
        await connection.OpenAsync();
        // Dapper expands the ignore list into one parameter per item. saleNumberFieldId is bound
        // for the joins in both the CTE and the main query.
        var result = await connection.QueryAsync<SaleWithProductDbModel>(sql, new
        {
            saleDocumentTypeId = SaleDocumentTypeId,
            saleActionFieldId = SaleActionFieldId,
            saleNumberFieldId = SaleNumberFieldId,
            sendToWmsText,
            importProductsGroupsToIgnore
        });
        return result.ToList();
    }

    /// <summary>
    /// Writes the localized state, the sale number and the in-WMS action text, in that order, each
    /// on its own connection. A later failure leaves the earlier writes in place. Each write
    /// returns true or throws, so the result is true whenever this method returns.
    /// </summary>
    public async Task<bool> UpdateEsState(string connectionString, int docId, string saleNumber, SaleState saleState)
    {
        var updateStateResult = await UpdateTextFieldValue(
            connectionString,
            docId,
            SaleStateFieldId,
            EasyStorage.Common.Modules.Sale.Sale.Resources.SaleState.ResourceManager.GetLocalizedString(saleState));

        var updateNumberResult = await UpdateTextFieldValue(
            connectionString,
            docId,
            SaleNumberFieldId,
            saleNumber);

        var resetActionResult = await UpdateTextFieldValue(
            connectionString,
            docId,
            SaleActionFieldId,
            EasyStorage.Integration.Common.Shared.Consts.ImportConsts.GetInWmsTextDefault());

        return updateStateResult && updateNumberResult && resetActionResult;
    }

    /// <summary>
    /// Performs an upsert keyed by document id and Znaczenie. It returns true once the statement
    /// completes, and errors reach the caller as exceptions.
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
                value
            });

        return true;
    }
}
