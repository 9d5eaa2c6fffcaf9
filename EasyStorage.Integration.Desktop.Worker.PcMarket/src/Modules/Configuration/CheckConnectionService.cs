/*
 * Tests whether a database can be reached with a given connection string by opening a
 * SqlConnection. The outcome is returned as a response message, and any exception is caught rather
 * than thrown.
 */
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.PcMarket.Modules.Configuration
{
    public class CheckConnectionService
    {
        public async Task<CheckConnectionToWorkerResponseMessage> CheckConnection(CheckConnectionSettings checkConnectionSettings)
        {
            try
            {
                using var connection = new SqlConnection(checkConnectionSettings.ConnectionString);

                // Opening the connection is the actual check, and the using declaration closes it
                // again when the method returns.
                await connection.OpenAsync();

                return new CheckConnectionToWorkerResponseMessage
                {
                    IsAlive = true,
                    DbConnectionSuccess = true
                };
            }
            catch(Exception ex)
            {
                // IsAlive stays true because the worker itself answered and only the database
                // failed, so the formatted exception text goes back instead.
                return new CheckConnectionToWorkerResponseMessage
                {
                    IsAlive = true,
                    DbConnectionExceptionMessage = ex.FormatExceptionForClient()
                };
            }
        }
    }
}
