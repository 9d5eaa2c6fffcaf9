/*
 * Looks up the pwp_Pole value of the pw_Pole row that matches an object type and a field name.
 * Each call opens its own connection and runs one parameterized query.
 */
using Dapper;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Parameter.OwnField.Db
{
    public class NavireoOwnFieldDbService : INavireoOwnFieldDbService
    {
        public string GetOwnFiledTypeName(string connectionString, NavireoOwnFiledObjectType objectType, string fieldName)
        {
            using (var conn = new SqlConnection(connectionString))
            {
                conn.Open();

                // The enum is sent as its int value, so NavireoOwnFiledObjectType.WZ becomes -4.
                // When no row matches, QueryFirstOrDefault yields null.
                var data = conn.QueryFirstOrDefault<string>(@"
                                        select top 1 pwp_Pole 
                                        from [dbo].[pw_Pole]
                                        where pwp_TypObiektu = @objectType and pwp_Nazwa = @fieldName",
                                        new
                                        {
                                            objectType = (int)objectType,
                                            fieldName = fieldName
                                        });

                return data;
            }
        }
    }
}
