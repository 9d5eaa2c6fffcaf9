using Dapper;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Administration.Operator;

public class XLOperatorService : IXLOperatorService
{
    /// <summary>
    ///     * get gid number of the main company operator belongs to
    /// </summary>
    /// <param name="connectionString">Database connection string</param>
    /// <param name="operatorLogin">Operator login</param>
    /// <returns>ID of company main company (Ope_GIDFirma)</returns>
    public int GetOperatorMainCompanyId(string connectionString, string operatorLogin)
    {
        using SqlConnection connection = new(connectionString);
        // Returns 0 when the login is not found, since QueryFirstOrDefault yields default(int);
        // callers cannot tell that from a real id of 0.
        int operatorCompanyId = connection.QueryFirstOrDefault<int>(@"
                                            select Ope_GIDFirma
                                            from [CDN].[OpeKarty]
                                            where Ope_Ident = @operatorLogin",
            new
            {
                operatorLogin = operatorLogin
            });
        return operatorCompanyId;
    }
}
