/*
 * Looks up one document header with Dapper and returns the first row as a PurchaseInfoModel, or
 * null when no row matches. One SQL template serves two tables: "Pm" fills it with the MaN_
 * columns of [CDN].MagNag, and any other reference type fills it with the TrN_ columns of
 * [CDN].TraNag.
 */
using System.Threading.Tasks;
using Dapper;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Models;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Services.Db
{
    public class PurchaseDbService : IPurchaseDbService
    {
        public async Task<PurchaseInfoModel> GetDocumentInfo(string connectionString, int docId, string docReferenceType)
        {
            // Placeholders {0} to {6} receive only the fixed column and table names below, while
            // the id stays the bound @docId parameter. DocumentInBuffer is true only when the {3}
            // column holds 1 or 2.
            var query = @"select {0} as Id
                        ,{1} as Type
                        ,{2} as CompanyId
                        ,case
                        when {3} IN (1,2) then CAST(1 as bit)
                        else CAST(0 as bit)
                        end DocumentInBuffer
                        ,{4} as GIDLp
                        from [CDN].{5}
                        where {6} = @docId";

            if (docReferenceType == "Pm")
                query = string.Format(query,
                    "MaN_GIDNumer",
                    "MaN_GIDTyp",
                    "MaN_GIDFirma",
                    "MaN_Stan",
                    "MaN_GIDLp",
                    "MagNag",
                    "MaN_GIDNumer");
            else
                query = string.Format(query,
                    "TrN_GIDNumer",
                    "TrN_GIDTyp",
                    "TrN_GIDFirma",
                    "TrN_Stan",
                    "TrN_GIDLp",
                    "TraNag",
                    "TrN_GIDNumer");

            using (var connection = new SqlConnection(connectionString))
            {
                return await connection.QueryFirstOrDefaultAsync<PurchaseInfoModel>(query, new { docId = docId });
            }
        }
    }
}
