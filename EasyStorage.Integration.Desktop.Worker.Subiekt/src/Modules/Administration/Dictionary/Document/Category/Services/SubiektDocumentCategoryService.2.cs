/*
 * Finds a kat_Typ 2 category in sl_Kategoria by exact name and inserts one when it is absent, so
 * callers get either the existing row or the newly inserted one. Each query opens its own
 * connection.
 */
using Dapper;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.Document.Category.Models;
using Microsoft.Data.SqlClient;
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.Document.Category.Services;

public class SubiektDocumentCategoryService : ISubiektDocumentCategoryService
{
	public SubiektDocumentCategoryModel GetSubiektDocumentCategory(string connectionString, string categoryName)
	{
		var category = GetCategoryByName(connectionString, categoryName);
		if (category == null)
		{
			category = CreateCategory(connectionString, categoryName);
		}

		return category;
	}

	private SubiektDocumentCategoryModel CreateCategory(string connectionString, string categoryName)
	{
		using var connection = new SqlConnection(connectionString);
		// The new id is the highest kat_Id of any type plus one, or 1 when the table is empty; for
		// example, a top id of 41 gives 42. The row is written with kat_Typ 2, so the lookup
		// filter finds it afterwards.
		connection.Execute(
			"""
			                        declare @newCat int
			                        set @newCat = isnull((select top 1 kat_Id from [dbo].[sl_Kategoria] order by kat_Id desc), 0) + 1

			                        insert into [dbo].[sl_Kategoria] ([kat_Id], [kat_Nazwa], [kat_Typ], [kat_Podtytul])
			                        values(@newCat, @categoryName, 2, '')
			                        """,
			new { categoryName });

		// Execute returns only a row count, so the name is read again to get the model with its
		// assigned id.
		return GetCategoryByName(connectionString, categoryName);
	}

	private static SubiektDocumentCategoryModel GetCategoryByName(string connectionString, string categoryName)
	{
		using var connection = new SqlConnection(connectionString);
		// Only kat_Typ 2 and the exact name match; when nothing matches, QueryFirstOrDefault
		// returns null, which makes the caller create the category.
		return
			connection.QueryFirstOrDefault<SubiektDocumentCategoryModel>(
				"""
				                        SELECT [kat_Id]
				                                ,[kat_Nazwa]
				                            FROM [dbo].[sl_Kategoria]
				                        where [kat_Typ] = 2 and [kat_Nazwa] = @categoryName
				                        """,
				new { categoryName });
	}
}
