/*
 * Resolves ids of sl_Tresc entries by their text. Two methods look up fixed texts, while
 * GetWmsActionValue takes its text from the caller as a query parameter. Each method opens its own
 * connection and returns the sltr_Id of a matching row.
 */
using Dapper;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.ES.Services
{
    public class SubiektESActionDictionaryService : ISubiektESActionDictionaryService
    {
        /// <summary>
        /// QueryFirstOrDefault&lt;int&gt; yields 0 when no row has this text, so callers get 0
        /// rather than an exception.
        /// </summary>
        public int GetEsActionInWmsValue(string connectionString)
        {
            using (var connection = new SqlConnection(connectionString))
            {
                return connection.QueryFirstOrDefault<int>(@"
                                        select top 1 sltr_Id 
                                        from [dbo].[sl_Tresc] 
                                        where sltr_Tresc = 'WMS'");
            }
        }

        public int GetEsActionToWmsValue(string connectionString)
        {
            using (var connection = new SqlConnection(connectionString))
            {
                return connection.QueryFirstOrDefault<int>(@"
                                        select top 1 sltr_Id 
                                        from [dbo].[sl_Tresc] 
                                        where sltr_Tresc = 'Wyslij do WMS'");
            }
        }

        /// <summary>
        /// The text must equal sltr_Tresc as the database compares strings; when nothing matches
        /// the result is 0.
        /// </summary>
        public int GetWmsActionValue(string connectionString, string wmsActionValueText)
        {
            using (var connection = new SqlConnection(connectionString))
            {
                return connection.QueryFirstOrDefault<int>(@"
                                        select top 1 sltr_Id 
                                        from [dbo].[sl_Tresc] 
                                        where sltr_Tresc = @wmsActionValueText",
                new
                {
                    wmsActionValueText = wmsActionValueText
                });
            }
        }
    }
}
