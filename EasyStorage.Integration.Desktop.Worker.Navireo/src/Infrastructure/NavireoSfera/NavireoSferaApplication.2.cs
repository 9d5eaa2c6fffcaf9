/*
 * Runs a caller's action inside a logged-in InsERT Navireo session, one session at a time on the
 * machine. The constructor parses the SQL connection string and looks up the Navireo user id from
 * the login once. Each DoAction call waits on the shared mutex and logs in with the server,
 * catalog and SQL or Windows credentials from that string, plus the stored id and password. It
 * then invokes the action, and in its finally block ends the session, releases the COM object and
 * frees the mutex.
 */
using System;
using System.Threading;
using EasyStorage.Integration.Desktop.Worker.Common.Infrastructure;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.User;
using InsERT;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.NavireoSfera;

public class NavireoSferaApplication
{
    /// <summary>
    /// The Global prefix makes this named mutex shared by all sessions on the machine, so DoAction
    /// calls from separate processes also queue behind each other.
    /// </summary>
    private static readonly Mutex ConcurrencyMutex = new(false, @"Global\EasyStorage.NavireoSferaMutex");

    private readonly SqlConnectionStringBuilder _csBuilder;
    private readonly string _navireoPassword;
    private readonly int _navireoUserId;

    public NavireoSferaApplication(string sqlConnectionString, string navireoLogin, string navireoPassword)
    {
        _csBuilder = new SqlConnectionStringBuilder(sqlConnectionString);
        _navireoPassword = navireoPassword;

        var userDbService = new UserDbService();
        _navireoUserId = userDbService.GetUserId(sqlConnectionString, navireoLogin);
    }

    public void DoAction(Action<NavireoClass> action)
    {
        var nav = new NavireoClass();

        var loginSucceeded = false;

        try
        {
            ConcurrencyMutex.WaitOne();

            nav.Zaloguj(
                _csBuilder.DataSource, 
                _csBuilder.IntegratedSecurity ? AutentykacjaEnum.aeWindows : AutentykacjaEnum.aeSql,
                 _csBuilder.UserID, 
                 _csBuilder.Password,
                 _csBuilder.InitialCatalog,
                 string.Empty,
                 string.Empty,
                 AutentykacjaEnum.aeSql,
                 _navireoUserId,
                 _navireoPassword
                 );

            loginSucceeded = true;

            action.Invoke(nav);
        }
        finally
        {
            if (loginSucceeded && nav != null)
            {
                nav.Zakoncz();
            }

            nav.ReleaseComObject();

            ConcurrencyMutex.ReleaseMutex();
        }
    }
}
