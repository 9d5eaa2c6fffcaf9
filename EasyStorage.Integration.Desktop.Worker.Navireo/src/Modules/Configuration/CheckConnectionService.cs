/*
 * Checks the database and then the Navireo Sfera API, both with the same connection string, and
 * reports both results in one response message. Each check catches its own exceptions and turns
 * them into a client-formatted message, so a failed database check never stops the API check.
 * Every return sets IsAlive to true.
 */
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Infrastructure.Threading;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.NavireoSfera;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Configuration;

public class CheckConnectionService(NavireoSferaApplicationServiceFactory navireoSferaApplicationServiceFactory) : ICheckConnectionService
{
    public async Task<CheckConnectionToWorkerResponseMessage> CheckConnection(CheckConnectionSettings checkConnectionSettings)
    {
        var dbConnectionSuccess = false;
        string dbConnectionExceptionMessage = null;
        try
        {
            using var connection = new SqlConnection(checkConnectionSettings.ConnectionString);
            await connection.OpenAsync();
            // The flag is set after OpenAsync and before CloseAsync, so a failure while closing
            // leaves the flag true and also fills in the exception message.
            dbConnectionSuccess = true;
            await connection.CloseAsync();
        }
        catch (Exception e)
        {
            dbConnectionExceptionMessage = e.FormatExceptionForClient();
        }

        var sferaConnectionSuccess = false;
        string sferaConnectionExceptionMessage = null;
        try
        {
            // The flag is read as soon as Run returns, so the reported result depends on Run
            // finishing the lambda before it returns.
            new StaThreadRunner(() =>
            {
                var subiektApplication = navireoSferaApplicationServiceFactory.GetInstance(checkConnectionSettings.ConnectionString,
                                                                     checkConnectionSettings.ApplicationUserLogin,
                                                                     checkConnectionSettings.ApplicationUserPassword);

                // The flag becomes true only inside the DoAction callback; any exception from
                // GetInstance or DoAction that reaches the catch below leaves it false.
                subiektApplication.DoAction(_ =>
                {
                    sferaConnectionSuccess = true;
                }, "Check connection");
            }).Run();
        }
        catch (Exception e)
        {
            sferaConnectionExceptionMessage = e.FormatExceptionForClient();
        }

        return new CheckConnectionToWorkerResponseMessage
        {
            IsAlive = true,
            ApiConnectionSuccess = sferaConnectionSuccess,
            ApiConnectionExceptionMessage = sferaConnectionExceptionMessage,
            DbConnectionSuccess = dbConnectionSuccess,
            DbConnectionExceptionMessage = dbConnectionExceptionMessage,
        };
    }
}
