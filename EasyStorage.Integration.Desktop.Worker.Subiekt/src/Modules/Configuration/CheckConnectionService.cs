/*
 * Reports whether the worker can open the Subiekt database over SQL and whether sfera can start
 * Subiekt, checking each independently. Each failure is caught and turned into a client-formatted
 * message, so a response always comes back, with IsAlive set to true.
 */
using System;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Infrastructure.Threading;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.SubiektSfera;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Configuration;

public class CheckConnectionService : ICheckConnectionService
{
    private readonly SubiektSferaApplicationServiceFactory _subiektSferaApplicationServiceFactory;

    public CheckConnectionService(SubiektSferaApplicationServiceFactory subiektSferaApplicationServiceFactory)
    {
        _subiektSferaApplicationServiceFactory = subiektSferaApplicationServiceFactory;
    }

    public async Task<CheckConnectionToWorkerResponseMessage> CheckConnection(CheckConnectionSettings checkConnectionSettings)
    {
        var dbConnectionSuccess = false;
        string dbConnectionExceptionMessage = null;

        var sferaConnectionSuccess = false;
        string sferaConnectionExceptionMessage = null;

        try
        {
            // Only opening the connection matters here. It is closed at once and no query runs.
            await using var connection = new SqlConnection(checkConnectionSettings.ConnectionString);

            await connection.OpenAsync();
            dbConnectionSuccess = true;
            await connection.CloseAsync();
        }
        catch (Exception e)
        {
            dbConnectionExceptionMessage = e.FormatExceptionForClient();
        }

        try
        {
            // Starts Subiekt through the factory inside StaThreadRunner. The flag is set only if
            // DoAction reaches the empty callback. Any exception that Run propagates is recorded
            // below as the API message.
            var staThreadRunner = new StaThreadRunner(() =>
            {
                _subiektSferaApplicationServiceFactory.GetInstance(checkConnectionSettings.ConnectionString,
                    checkConnectionSettings.ApplicationUserLogin, checkConnectionSettings.ApplicationUserPassword).DoAction(subiektApp =>
                {
                    sferaConnectionSuccess = true;
                }, "Check connection");
            });
            staThreadRunner.Run();
        }
        catch (Exception e)
        {
            sferaConnectionExceptionMessage = e.FormatExceptionForClient();
        }

        return new CheckConnectionToWorkerResponseMessage
        {
            IsAlive = true, ApiConnectionSuccess = sferaConnectionSuccess,
            ApiConnectionExceptionMessage = sferaConnectionExceptionMessage,
            DbConnectionSuccess = dbConnectionSuccess, DbConnectionExceptionMessage = dbConnectionExceptionMessage
        };
    }
} 
