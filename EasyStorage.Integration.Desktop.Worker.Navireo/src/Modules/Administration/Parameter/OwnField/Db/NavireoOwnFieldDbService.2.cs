/*
 * Queries pw_Pole for the first row with the given object type and field name and returns its
 * pwp_Pole text.
 */
using Dapper;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Parameter.OwnField.Db;

public class NavireoOwnFieldDbService : INavireoOwnFieldDbService
{
    public string GetOwnFiledTypeName(string connectionString, NavireoOwnFiledObjectType objectType, string fieldName)
    {
        using var conn = new SqlConnection(connectionString);
        conn.Open();

        const string sql = @"
                                        select top 1 pwp_Pole 
                                        from [dbo].[pw_Pole]
                                        where pwp_TypObiektu = @objectType and pwp_Nazwa = @fieldName";

        // The enum is sent as its int value; for example, WZ goes as -4. With no matching row the
        // result is null.
        return conn.QueryFirstOrDefault<string>(sql, new { objectType = (int)objectType, fieldName = fieldName });
    }
}
