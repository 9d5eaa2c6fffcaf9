/*
 * Finds the sl_Tresc id whose text equals the given value, using a fresh connection per call that
 * Dapper opens and closes.
 */
using Dapper;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.ES.Services
{
    public class NavireoESActionDictionaryService : INavireoESActionDictionaryService
    {
        public int GetWmsActionValue(string connectionString, string wmsActionValueText)
        {
            using (var conn = new SqlConnection(connectionString))
            {
                // For an int, QueryFirstOrDefault gives 0 when no row matches, so a result of 0
                // means the text is unknown.
                var data = conn.QueryFirstOrDefault<int>(@"
                                        select top 1 sltr_Id 
                                        from [dbo].[sl_Tresc] 
                                        where sltr_Tresc = @wmsActionValueText",
                                        new
                                        {
                                            wmsActionValueText = wmsActionValueText,
                                        });

                return data;
            }
        }
    }
}
