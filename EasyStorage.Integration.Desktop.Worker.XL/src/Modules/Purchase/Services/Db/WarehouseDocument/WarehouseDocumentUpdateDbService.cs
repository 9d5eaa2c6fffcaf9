/*
 * Stamps one MagNag document's MaN_DataZatwierdzenia with a given date, converted in SQL by
 * CDN.DateToClarion, and reports whether a row changed.
 */
using Dapper;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Services.Db.WarehouseDocument;

public class WarehouseDocumentUpdateDbService
{
    /// <summary>
    /// Returns false when no MagNag row has MaN_GIDNumer equal to documentId. The date is passed as
    /// given, with no conversion on the C# side.
    /// </summary>
    internal async Task<bool> SetReconciliationDate(string connectionString, int documentId, DateTime statusUpdateDateUtc)
    {
        var sql = GetUpdateReconciliationDateSql();

        using var connection = new SqlConnection(connectionString);
        await connection.OpenAsync();

        var rowsAffected = await connection.ExecuteAsync(sql, new { date = statusUpdateDateUtc, docId = documentId });

        await connection.CloseAsync();

        return rowsAffected > 0;
    }

    private string GetUpdateReconciliationDateSql()
    {
        var template = @"
                UPDATE [CDN].[MagNag]
                set [MaN_DataZatwierdzenia] = (select [CDN].[DateToClarion](@date))
                /**where**/
                ";

        var builder = new SqlBuilder();
        builder.Where($@"[MaN_GIDNumer] = @docId");


        var sql = builder.AddTemplate(template).RawSql;

        return sql;
    }
}
