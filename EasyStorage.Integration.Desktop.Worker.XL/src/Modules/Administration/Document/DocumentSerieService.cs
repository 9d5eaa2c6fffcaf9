/*
 * Answers whether a document series name is defined for a company by querying the XL series table
 * directly through Dapper, opening one short-lived connection per call.
 */
using Dapper;
using Microsoft.Data.SqlClient;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Administration.Document;

public class DocumentSerieService
{
    /// <summary>
    ///     * check whether the document serie exists for the company
    /// </summary>
    /// <param name="connectionString">Database connection string</param>
    /// <param name="companyId">Company Id</param>
    /// <param name="serieName">Seria name</param>
    /// <returns>Does serie exist</returns>
    public bool CheckIfSerieExists(string connectionString, int companyId, string serieName)
    {
        using SqlConnection connection = new(connectionString);
        // The IF EXISTS batch always returns exactly one bit row, 1 or 0, so the result is never
        // empty; matching needs both the company GID and the exact series name, so a name defined
        // only for another company yields false.
        bool serieExists = connection.QueryFirstOrDefault<bool>(@"

                                                            IF exists (
                                                                SELECT TOP 1 [SER_Nazwa]
                                                                FROM [CDN].[Serie]
                                                                where [SER_GIDFirma] = @companyId and [SER_Nazwa] = @serieName
                                                            )
                                                            BEGIN
                                                                select CAST(1 as bit)
                                                            END
                                                            ELSE
                                                            BEGIN
                                                                select CAST(0 as bit)
                                                            END

                                                            ", new
        {
            companyId = companyId,
            serieName = serieName,
        });
        return serieExists;
    }
}
