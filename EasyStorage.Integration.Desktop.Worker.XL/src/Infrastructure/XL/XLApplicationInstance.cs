using System;
using System.Threading;
using System.Threading.Tasks;
using cdn_api;
using EasyStorage.Common.Infrastructure.Exceptions;

namespace EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.XL;

/// <summary>
/// Application instance container for operating on XL.
/// </summary>
public class XLApplicationInstance
{
    /// <summary>
    /// Mutex lock to allow synchronization both inside a single container and in containers working with the same XL database.
    /// </summary>
    private static readonly Mutex ConcurrencyMutex = new(false, @"Global\EasyStorage.XLMutex");

    /// <summary>
    /// Setup connection parameters
    /// </summary>
    private readonly string _login;
    private readonly string _password;
    private readonly string _databaseName;
    private readonly string _xlLicenseKeyServer;

    /// <summary>
    /// XL constant to API version number
    /// </summary>
    public const int Version = 20220;

    /// <summary>
    /// The connection string is accepted but not stored; the session uses the company name and
    /// license server instead.
    /// </summary>
    public XLApplicationInstance(string connectionString, string operatorLogin, string operatorPassword,
        string xLCompanyName, string xlLicenseKeyServer)
    {
        _login = operatorLogin;
        _password = operatorPassword;
        _databaseName = xLCompanyName;
        _xlLicenseKeyServer = xlLicenseKeyServer;
    }

    /// <summary>
    /// Creates login info structure.
    /// </summary>
    /// <returns>XL login info structure.</returns>
    private XLLoginInfo_20220 CreateLoginInfo()
    {
        return new XLLoginInfo_20220
        {
            Wersja = Version,
            ProgramID = "EasyStorage",
            OpeIdent = _login,
            OpeHaslo = _password,
            TrybWsadowy = 1,
            Winieta = -1,
            UtworzWlasnaSesje = 1,
            Baza = _databaseName,
            SerwerKlucza = _xlLicenseKeyServer,
        };
    }

    /// <summary>
    /// Login to XL api.
    /// </summary>
    /// <param name="loginInfo">XLloginInfo structure.</param>
    /// <returns>Login result code and session id.</returns>
    private (int databaseGid, int sessionId) Login(XLLoginInfo_20220 loginInfo)
    {
        var sessionId = 0;

        // Any non-zero result is a failure, so the returned databaseGid is always 0 on success.
        var result = cdn_api.cdn_api.XLLogin(loginInfo, ref sessionId);
        if (result != 0)
            throw new EasyStorageBusinessLogicBaseException(
                $"Cannot login to XL. Login result code: {result}. Details: {TryGetError(result, "XLLogin")}");

        return (result, sessionId);
    }

    /// <summary>
    /// Logout of XL api.
    /// </summary>
    /// <param name="sessionId">Session id.</param>
    private void Logout(int sessionId)
    {
        // Session 0 means login never succeeded, so there is nothing to log out.
        if (sessionId is 0) return;

        var result = cdn_api.cdn_api.XLLogout(sessionId);
        if (result != 0)
            throw new EasyStorageBusinessLogicBaseException(
                $"Cannot logout from XL. Logout result code: {result}. Details: {TryGetError(result, "XLLogout")}");
    }

    /// <summary>
    /// Executes asynchronous code in XL enviroment.
    /// </summary>
    /// <param name="action">Asynchronous method</param>
    /// <returns>Asynchronous task</returns>
    public Task DoAction(Func<int, Task> action)
    {
        // Blocks on the async action synchronously so the mutex is released on the same thread
        // that acquired it; Mutex requires that.
        var (_, optimaSession) = (0, 0);

        ConcurrencyMutex.WaitOne();
        try
        {
            var loginInfo = CreateLoginInfo();
            (_, optimaSession) = Login(loginInfo);
            action(optimaSession).GetAwaiter().GetResult();

            return Task.CompletedTask;
        }
        finally
        {
            // The mutex is released only after logout, so another session cannot log in while this one is
            // still logging out.
            try { Logout(optimaSession); }
            finally { ConcurrencyMutex.ReleaseMutex(); }
        }
    }

    /// <summary>
    /// Executes synchronous code in XL enviroment.
    /// </summary>
    /// <param name="action">Synchronous method</param>
    public void DoAction(Action<int> action)
    {
        var (_, optimaSession) = (0, 0);

        // Waits with no timeout; a hung XL call blocks every other caller indefinitely.
        ConcurrencyMutex.WaitOne();
        try
        {
            var loginInfo = CreateLoginInfo();
            (_, optimaSession) = Login(loginInfo);
            action(optimaSession);
        }
        finally
        {
            try { Logout(optimaSession); }
            finally { ConcurrencyMutex.ReleaseMutex(); }
        }
    }

    /// <summary>
    /// Tries to set XLKomunikatInfo structure if occurs error during for example "XLLogin()".
    /// </summary>
    /// <param name="functionResult">XL function result.</param>
    /// <param name="functionName">XL function name.</param>
    /// <returns>If error exist returns description message, in else returns null.</returns>
    public static string TryGetError(int functionResult, string functionName)
    {
        XLKomunikatInfo_20220 xlInfo = new()
        {
            Blad = functionResult,
            Wersja = Version,
            Funkcja = GetFunctionId(functionName)
        };
        // Fills OpisBledu on the same structure; the returned text may be null when XL gives no
        // description.
        cdn_api.cdn_api.XLOpisBledu(xlInfo);
        return xlInfo.OpisBledu;
    }

    /// <summary>
    /// Get function Id number.
    /// </summary>
    /// <param name="functionName">XL function name.</param>
    /// <returns>Function id number.</returns>
    private static int GetFunctionId(string functionName)
    {
        return XLApplicationFunctions.FunctionsIdsDict.TryGetValue(functionName, out var value) ? value : 1;
    }
}
