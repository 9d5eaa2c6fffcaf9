/*
 * Looks up a user's numeric id by matching the given login against the uz_Nazwisko column of
 * pd_Uzytkownik, opening a new SQL Server connection on every call.
 */
using Dapper;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.User;

public class UserDbService : IUserDbService
{
    public int GetUserId(string connectionString, string userLogin)
    {
        using var connection = new SqlConnection(connectionString);
        connection.Open();

        var query = $@"
                                          select uz_Id
                                          from [dbo].[pd_Uzytkownik]
                                          where uz_Nazwisko = @userLogin";

        // QueryFirstOrDefault<int> yields 0 when no row matches, so an unknown login returns 0
        // instead of throwing; if several rows match, the first one the server returns wins.
        var userId = connection.QueryFirstOrDefault<int>(query, new { userLogin });

        return userId;
    }
}
