/*
 * Returns the sl_Kategoria row of type 2 with a given name, inserting it first when it is missing.
 * GetNavireoDocumentCategory looks the name up and calls CreateCategory on null. CreateCategory
 * inserts the row and then reloads it through the same lookup, so in both paths the returned model
 * comes from the database. Each step opens its own connection.
 */
using Dapper;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.Document.Category.Models;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.Document.Category.Services
{
    public class NavireoDocumentCategoryService : INavireoDocumentCategoryService
    {
        public NavireoDocumentCategoryModel GetNavireoDocumentCategory(string connectionString, string categoryName)
        {
            var category = GetCategoryByName(connectionString, categoryName);

            if (category is null)
            {
                category = CreateCategory(connectionString, categoryName);
            }

            return category;
        }

        private NavireoDocumentCategoryModel CreateCategory(string connectionString, string categoryName)
        {
            // create new category if category not exists
            using (var conn = new SqlConnection(connectionString))
            {
                // The new id is the highest kat_Id across all category types plus one, or 1 when
                // the table is empty; for example, a highest id of 41 gives 42. The row is
                // inserted with kat_Typ 2, which matches the lookup filter, so the reload finds
                // it.
                conn.Execute(@"
                                        declare @newCat int
                                        set @newCat = isnull((select top 1 kat_Id from [dbo].[sl_Kategoria] order by kat_Id desc), 0) + 1

                                        insert into [dbo].[sl_Kategoria] ([kat_Id], [kat_Nazwa], [kat_Typ], [kat_Podtytul])
                                        values(@newCat, @categoryName, 2, '')",
                            new
                            {
                                categoryName = categoryName,
                            });
            }

            // reload and return...
            return GetCategoryByName(connectionString, categoryName);
        }


        private static NavireoDocumentCategoryModel? GetCategoryByName(string connectionString, string categoryName)
        {
            using (var conn = new SqlConnection(connectionString))
            {
                // Returns null when no type-2 category has this name.
                var data = conn.QueryFirstOrDefault<NavireoDocumentCategoryModel>(@"
                                        SELECT [kat_Id]
                                                ,[kat_Nazwa]
                                            FROM [dbo].[sl_Kategoria]
                                        where [kat_Typ] = 2 and [kat_Nazwa] = @categoryName",
                new
                {
                    categoryName = categoryName
                });

                return data;
            }
        }
    }
}
