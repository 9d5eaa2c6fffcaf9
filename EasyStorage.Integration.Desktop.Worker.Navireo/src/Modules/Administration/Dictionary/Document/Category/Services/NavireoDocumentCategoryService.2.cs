/*
 * Returns the document category (kat_Typ 2 in sl_Kategoria) with a given name, inserting it first
 * when it is missing. The lookups and the insert each open their own Dapper connection. After an
 * insert the row is read back, so the caller receives the id assigned in SQL.
 */
using Dapper;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.Document.Category.Models;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.Document.Category.Services;

public class NavireoDocumentCategoryService : INavireoDocumentCategoryService
{
    public NavireoDocumentCategoryModel GetNavireoDocumentCategory(string connectionString, string categoryName)
    {
        var category = GetCategoryByName(connectionString, categoryName);
        if (category == null)
            category = CreateCategory(connectionString, categoryName);

        return category;
    }

    private NavireoDocumentCategoryModel CreateCategory(string connectionString, string categoryName)
    {
        using var conn = new SqlConnection(connectionString);

        // The new id is the highest existing kat_Id plus one, or 1 on an empty table; for example,
        // a top id of 14 gives 15. The insert sets kat_Typ 2 to match the lookup filter, so the
        // read-back finds the row.
        const string sql = @"
                                        declare @newCat int
                                        set @newCat = isnull((select top 1 kat_Id from [dbo].[sl_Kategoria] order by kat_Id desc), 0) + 1

                                        insert into [dbo].[sl_Kategoria] ([kat_Id], [kat_Nazwa], [kat_Typ], [kat_Podtytul])
                                        values(@newCat, @categoryName, 2, '')";

        conn.Execute(sql, new { categoryName = categoryName });

        return GetCategoryByName(connectionString, categoryName);
    }

    private static NavireoDocumentCategoryModel GetCategoryByName(string connectionString, string categoryName)
    {
        using var conn = new SqlConnection(connectionString);

        const string sql = @"
                                        SELECT [kat_Id]
                                                ,[kat_Nazwa]
                                            FROM [dbo].[sl_Kategoria]
                                        where [kat_Typ] = 2 and [kat_Nazwa] = @categoryName";

        // Null when no type-2 category has exactly this name, which makes the caller create one.
        return conn.QueryFirstOrDefault<NavireoDocumentCategoryModel>(sql, new { categoryName = categoryName });
    }
}
