/*
 * Checks XL settings in two independent steps: it opens and closes a plain SQL connection, then
 * logs in and out through the XL API with an empty action. Each step catches its own exception and
 * records a client-formatted message, so a database failure does not skip the API check. Both
 * outcomes return together in one response message.
 */
using System;
using Microsoft.Data.SqlClient;
using System.Threading.Tasks;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration.XL;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.XL;
using cdn_api;
using EasyStorage.Common.Infrastructure.Extensions;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Configuration;

public class CheckConnectionService: ICheckConnectionService
{
    public async Task<CheckConnectionToWorkerResponseMessage> CheckConnection(
        CheckXLConnectionSettings checkXLConnectionSettings)
    {
        bool dbConnectionSuccess = false;
        string dbConnectionExceptionMessage = null;
        bool apiConnectionSuccess = false;
        string apiConnectionExceptionMessage = null;
        try
        {
            using SqlConnection connection = new SqlConnection(checkXLConnectionSettings.ConnectionString);
            await connection.OpenAsync();
            dbConnectionSuccess = true;
            await connection.CloseAsync();
        }
        catch (Exception ex)
        {
            dbConnectionExceptionMessage = ex.FormatExceptionForClient();
        }

        
        try
        {
            //* create new session, if fails check logs for some exceptions
            XLApplicationInstance xl = new(checkXLConnectionSettings.ConnectionString, 
                checkXLConnectionSettings.ApplicationUserLogin, checkXLConnectionSettings.ApplicationUserPassword,
                checkXLConnectionSettings.XLCompanyName, checkXLConnectionSettings.XlLicenseKeyServer);
            // The empty block body selects the synchronous DoAction overload, which waits on the
            // global XL mutex, logs in, runs nothing and logs out; any login or logout failure
            // reaches the catch below.
            xl.DoAction((optimaSession) =>
            {
                //* no operation here, just login
            });
            apiConnectionSuccess = true;
        }
        catch (Exception ex)
        {
            apiConnectionExceptionMessage = ex.FormatExceptionForClient();
        }
        
        // IsAlive is true on every path; only the success flags and messages vary.
        var result = new CheckConnectionToWorkerResponseMessage()
        {
            IsAlive = true,
            ApiConnectionSuccess = apiConnectionSuccess,
            ApiConnectionExceptionMessage = apiConnectionExceptionMessage,
            DbConnectionSuccess = dbConnectionSuccess,
            DbConnectionExceptionMessage = dbConnectionExceptionMessage
        };
        return result;
    }
}
