/*
 * Looks up the id of the first sl_Tresc row whose text equals the given value, using Dapper.
 */
using Dapper;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.ES.Services;

public class NavireoESActionDictionaryService : INavireoESActionDictionaryService
{
    public int GetWmsActionValue(string connectionString, string wmsActionValueText)
    {
        using var conn = new SqlConnection(connectionString);

        const string sql = @"
                                        select top 1 sltr_Id 
                                        from [dbo].[sl_Tresc] 
                                        where sltr_Tresc = @wmsActionValueText";

        // With no matching row QueryFirstOrDefault<int> returns default(int), so a missing text
        // comes back as 0.
        return conn.QueryFirstOrDefault<int>(sql, new { wmsActionValueText = wmsActionValueText });
    }
}
