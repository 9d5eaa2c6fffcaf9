/*
 * Resolves text entries in sl_Tresc to their sltr_Id: two methods use fixed texts and one takes
 * the text from the caller. Each query runs on a fresh connection.
 */
using Dapper;
using Microsoft.Data.SqlClient;
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.ES.Services;

public class SubiektESActionDictionaryService : ISubiektESActionDictionaryService
{
	public int GetEsActionInWmsValue(string connectionString)
	{
		using var connection = new SqlConnection(connectionString);
		// The result type is int, so QueryFirstOrDefault returns 0 rather than null when no entry
		// has this text; callers must treat 0 as not found.
		return
			connection.QueryFirstOrDefault<int>(
				"""
				                        select top 1 sltr_Id 
				                        from [dbo].[sl_Tresc] 
				                        where sltr_Tresc = 'WMS'
				                        """);
	}

	public int GetEsActionToWmsValue(string connectionString)
	{
		using var connection = new SqlConnection(connectionString);
		return
			connection.QueryFirstOrDefault<int>(
				"""
				                        select top 1 sltr_Id 
				                        from [dbo].[sl_Tresc] 
				                        where sltr_Tresc = 'Wyslij do WMS'
				                        """);
	}

	public int GetWmsActionValue(string connectionString, string wmsActionValueText)
	{
		using var connection = new SqlConnection(connectionString);
		// The text is passed as a parameter and must match sltr_Tresc exactly; as with the fixed
		// lookups, 0 means no match.
		return
			connection.QueryFirstOrDefault<int>(
				"""
				                        select top 1 sltr_Id 
				                        from [dbo].[sl_Tresc] 
				                        where sltr_Tresc = @wmsActionValueText
				                        """,
				new { wmsActionValueText });
	}
}
