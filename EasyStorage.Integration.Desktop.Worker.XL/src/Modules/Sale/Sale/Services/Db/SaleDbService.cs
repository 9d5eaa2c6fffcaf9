/*
 * Looks up a sale document's id, type and company in the [CDN] schema and returns null when no row
 * matches. The reference type code decides which table and columns the query uses.
 */
using Dapper;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Models;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Services.Db;

public class SaleDbService
{
    public async Task<SaleInfoModel?> GetDocumentInfo(string connectionString, int docId, string saleReferenceType)
    {
        // String.Format below fills placeholders {0} to {4} with column and table names. Only the
        // document id is sent as a SQL parameter, because identifiers can't be parameterized.
        var query = @"select {0} as Id
                        ,{1} as Type
                        ,{2} as CompanyId
                        from [CDN].{3}
                        where {4} = @docId";
        if (saleReferenceType == "Zs")
        {
            query = string.Format(query, new object[] { "ZaN_GIDNumer", "ZaN_GIDTyp", "ZaN_GIDFirma", "ZamNag", "ZaN_GIDNumer" });
        }
        else if (saleReferenceType == "Wm")
        {
            query = string.Format(query, new object[] { "MaN_GIDNumer", "MaN_GIDTyp", "MaN_GIDFirma", "MagNag", "MaN_GIDNumer" });
        }
        else if (saleReferenceType == "Rls")
        {
            query = string.Format(query, new object[] { "RLN_Id", "RLN_Typ", "RLN_KntFirma", "ReklNag", "RLN_Id" });
        }
        else
        {
            // Any code other than Zs, Wm or Rls, including null, falls through to the TraNag
            // columns.
            query = string.Format(query, new object[] { "TrN_GIDNumer", "TrN_GIDTyp", "TrN_GIDFirma", "TraNag", "TrN_GIDNumer" });
        }

        using (var connection = new SqlConnection(connectionString))
        {
            // QueryFirstOrDefaultAsync yields null on no match, and Dapper opens the connection
            // itself. The connection is disposed when the using block ends.
            return await connection.QueryFirstOrDefaultAsync<SaleInfoModel>(query, new { docId, saleReferenceType });
        }
    }
}
