/*
 * Reads a sales order from the ERP database with Dapper: one query returns its header and
 * contractor, the other its lines. Each method opens its own connection, takes the order's GID
 * number and shares no state, so they can be called in any order.
 */
using Dapper;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Warehouse.Documents.Models.ZsTargetDocument;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Warehouse.Documents.Services.ZsTargetDocument;

public class ZsDocumentDbService
{
    /// <summary>
    /// Null when no order has this id.
    /// </summary>
    public async Task<ZsOrderMetadata> GetZsOrderMetadata(int documentId, string connectionString)
    {
        // Dapper opens the closed connection for the query, and await using disposes it when the
        // method returns.
        await using var connection = new SqlConnection(connectionString);
        // The left join keeps an order whose contractor card is missing, leaving Knt_GIDNumer and
        // Knt_Akronim null. DocumentNumber is formatted in SQL by CDN.NumerDokumentu from the
        // ZaN_Zam* fields and the alternative type constant. OrderInBuffer is true only for
        // ZaN_Stan 1 or 2, so 3 gives false.
        return await connection.QueryFirstOrDefaultAsync<ZsOrderMetadata>(@"
                                            select ZaN_GIDNumer
                                                ,ZaN_GIDLp
                                                ,(select CDN.NumerDokumentu(@zsAlternativeType, 0, ZaN_ZamTyp, ZaN_ZamNumer, ZaN_ZamRok, ZaN_ZamSeria, ZaN_ZamMiesiac)) [DocumentNumber]
                                                ,ZaN_DokDocelowy [TargetDocumentType]
                                                ,Knt_GIDNumer
                                                ,Knt_Akronim
                                                ,case
                                                    when ZaN_Stan IN (1,2) then CAST(1 as bit)
                                                    else CAST(0 as bit)
                                                 end [OrderInBuffer]
                                            from [CDN].[ZamNag]
                                            left join [CDN].[KntKarty] on Knt_GIDNumer = ZaN_KntNumer
                                            where ZaN_GIDNumer = @documentId",
            new { documentId, zsAlternativeType = XlEntityTypeEnum.DOCUMENT_ZS_ALTERNATIVE_TYPE });
    }

    public async Task<List<ZsOrderItem>> GetZsOrderItems(int documentId, string connectionString)
    {
        await using var connection = new SqlConnection(connectionString);
        // Lines come back in ZaE_GIDLp order, and an order with no lines gives an empty list.
        // Prices are cast to varchar so they arrive as text, and quantity is rounded to a whole
        // number in SQL, e.g. 2.4 gives 2 and 2.6 gives 3.
        return (await connection.QueryAsync<ZsOrderItem>(@"
                                            select ZaE_GIDNumer
                                                ,ZaE_TwrKod
                                                ,CAST(ZaE_CenaKatalogowa as varchar(30)) [ZaE_CenaKatalogowa]
                                                ,CAST(ZaE_CenaUzgodniona as varchar(30)) [ZaE_CenaUzgodniona]
                                                ,ZaE_GIDLp
                                                ,CAST(ROUND(ZaE_Ilosc,0) AS int) [Zae_Ilosc]
                                            from [CDN].[ZamElem]
                                            where ZaE_GIDNumer = @documentId
                                            order by ZaE_GIDLp",
            new { documentId })).ToList();
    }
}
