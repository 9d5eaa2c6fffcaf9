/*
 * Contract for resolving a user's numeric id from their login.
 */
using Dapper;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.User;

public interface IUserDbService
{
    int GetUserId(string connectionString, string userLogin);
}
