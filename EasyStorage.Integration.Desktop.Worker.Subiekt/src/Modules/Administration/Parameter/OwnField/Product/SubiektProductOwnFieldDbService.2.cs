/*
 * Finds which of the eight twp_Nazwa label columns in tw_Parametr holds the given field name. It
 * turns that column's number into the matching tw_Pole column name, or returns null when no label
 * matches.
 */
using Dapper;
using Microsoft.Data.SqlClient;
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Parameter.OwnField.Product;

public class SubiektProductOwnFieldDbService : ISubiektProductOwnFieldDbService
{
	public string GetProductOwnFieldTypeName(string connectionString, string fieldName)
	{
		using var connection = new SqlConnection(connectionString);
		connection.Open();
		// CROSS APPLY unpivots each parameter row into eight pairs of column name and label
		// trimmed at both ends. The trimmed label is compared with @fieldName, which itself is not
		// trimmed, and the name of one matching column is returned.
		var productOwnFieldTypeIndex =
			connection.QueryFirstOrDefault<string>(
				$"""
				                        select top 1 foundColumnName
				                        FROM [dbo].[tw_Parametr] 
				                        CROSS APPLY (VALUES 
				                            ('twp_Nazwa1', LTRIM(RTRIM(twp_Nazwa1))),
				                            ('twp_Nazwa2', LTRIM(RTRIM(twp_Nazwa2))),
				                            ('twp_Nazwa3', LTRIM(RTRIM(twp_Nazwa3))),
				                            ('twp_Nazwa4', LTRIM(RTRIM(twp_Nazwa4))),
				                            ('twp_Nazwa5', LTRIM(RTRIM(twp_Nazwa5))),
				                            ('twp_Nazwa6', LTRIM(RTRIM(twp_Nazwa6))),
				                            ('twp_Nazwa7', LTRIM(RTRIM(twp_Nazwa7))),
				                            ('twp_Nazwa8', LTRIM(RTRIM(twp_Nazwa8)))
				                        ) ca (foundColumnName, columnNameToFind)
				                        where columnNameToFind = @fieldName
				                        """,
				new { fieldName });

		// A null or empty result means no label matched, so the method falls through and returns
		// null.
		if (!string.IsNullOrEmpty(productOwnFieldTypeIndex))
		{
			// Only the last character is parsed, which works because the suffixes run from 1 to 8;
			// for example, twp_Nazwa5 gives 5 and so tw_Pole5.
			var productOwnFieldTypeNumber = int.Parse(productOwnFieldTypeIndex.Last().ToString());
			return $"tw_Pole{productOwnFieldTypeNumber}";
		}

		return null;
	}
}
