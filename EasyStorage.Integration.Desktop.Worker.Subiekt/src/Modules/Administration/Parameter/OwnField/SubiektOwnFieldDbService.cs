/*
 * Looks up the pwp_Pole column name recorded in pw_Pole for an object type and field name,
 * returning null when no row matches.
 */
using Dapper;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Enums;
using Microsoft.Data.SqlClient;
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Parameter.OwnField;

public class SubiektOwnFieldDbService : ISubiektOwnFieldDbService
{
	public string GetOwnFiledTypeName(string connectionString, SubiektOwnFiledObjectType objectType, string fieldName)
	{
		using var connection = new SqlConnection(connectionString);
		connection.Open();
		// The enum is cast to int so that its negative code is sent as a plain number to compare
		// with pwp_TypObiektu.
		return
			connection.QueryFirstOrDefault<string>(
				$"""
				                        select top 1 pwp_Pole 
				                        from [dbo].[pw_Pole]
				                        where pwp_TypObiektu = @objectType and pwp_Nazwa = @fieldName
				                        """,
				new { objectType = (int)objectType, fieldName });
	}
}
