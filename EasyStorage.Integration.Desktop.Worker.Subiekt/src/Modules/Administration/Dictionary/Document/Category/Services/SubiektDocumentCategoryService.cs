/*
 * Returns the document category with a given name, creating it first when none exists.
 * GetSubiektDocumentCategory looks the name up among sl_Kategoria rows of type 2. On a miss,
 * CreateCategory inserts a row and then reads it back through the same lookup, so both paths
 * return a model built from the stored row. Every call opens its own connection from the given
 * connection string.
 */
using Dapper;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.Document.Category.Models;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.Document.Category.Services
{
    public class SubiektDocumentCategoryService : ISubiektDocumentCategoryService
    {
        public SubiektDocumentCategoryModel? GetSubiektDocumentCategory(string connectionString, string categoryName)
        {
            var subiektDocumentCategoryModel = GetCategoryByName(connectionString, categoryName);

            if (subiektDocumentCategoryModel == null)
            {
                subiektDocumentCategoryModel = this.CreateCategory(connectionString, categoryName);
            }

            return subiektDocumentCategoryModel;
        }

        private SubiektDocumentCategoryModel? CreateCategory(string connectionString, string categoryName)
        {
            using (var connection = new SqlConnection(connectionString))
            {
                // The new id is the highest kat_Id in the whole table plus one, counted across all
                // types, or 1 when the table is empty; with ids up to 41 the new row gets 42 and
                // is stored with type 2 and an empty subtitle.
                connection.Execute(@"
                                        declare @newCat int
                                        set @newCat = isnull((select top 1 kat_Id from [dbo].[sl_Kategoria] order by kat_Id desc), 0) + 1

                                        insert into [dbo].[sl_Kategoria] ([kat_Id], [kat_Nazwa], [kat_Typ], [kat_Podtytul])
                                        values(@newCat, @categoryName, 2, '')",
                new
                {
                    categoryName = categoryName
                });
            }

            return GetCategoryByName(connectionString, categoryName);
        }

        /// <summary>
        /// Gives null when no type 2 row has exactly this name.
        /// </summary>
        private static SubiektDocumentCategoryModel? GetCategoryByName(string connectionString, string categoryName)
        {
            using (var connection = new SqlConnection(connectionString))
            {
                return connection.QueryFirstOrDefault<SubiektDocumentCategoryModel?>(@"
                                        SELECT [kat_Id]
                                                ,[kat_Nazwa]
                                            FROM [dbo].[sl_Kategoria]
                                        where [kat_Typ] = 2 and [kat_Nazwa] = @categoryName",
                new
                {
                    categoryName = categoryName
                });
            }
        }
    }
}
