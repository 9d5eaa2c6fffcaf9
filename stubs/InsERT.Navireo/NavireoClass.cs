// Stand-in for Navireo's Sfera application object (its COM interop is not served here): the login, the
// session's document manager and own fields that the Navireo worker (009) calls. It runs in the worker's
// own process, on the database that its login names.
using System.Runtime.InteropServices;

namespace InsERT;

public enum AutentykacjaEnum
{
    tsrNTAutentykacja,
    tsrAutentykacjaSerwera
}

public class NavireoClass
{
    private SuDokumentyManager? _dokumentyManager;

    /// <summary>
    /// Opens the session on the database of the server and database given, as the SQL user given or the
    /// Windows user. A database that does not open, or an operator id that the database does not have (the
    /// worker's user lookup gives 0 for an unknown login), is refused.
    /// </summary>
    public void Zaloguj(string server, AutentykacjaEnum serverAuthentication, string user, string password, string database,
        string extra1, string extra2, AutentykacjaEnum operatorAuthentication, int operatorId, string? operatorPassword)
    {
        if (_dokumentyManager != null) throw new COMException("Session already open.");

        _dokumentyManager = new SuDokumentyManager(SferaBaza.Zaloguj(server, database, serverAuthentication == AutentykacjaEnum.tsrNTAutentykacja, user, password,
            "uz_Id", operatorId));
    }

    /// <summary>The session runs inside the calling process.</summary>
    public int IdentyfikatorProcesu => Environment.ProcessId;

    public SuDokumentyManager SuDokumentyManager => _dokumentyManager ?? throw new COMException("Not logged in.");

    /// <summary>Ends the session; false when none was open.</summary>
    public bool Zakoncz()
    {
        var wasOpen = _dokumentyManager != null;
        _dokumentyManager = null;
        return wasOpen;
    }

    /// <summary>Sets an own field of a saved, open document, at once.</summary>
    public void UstawPoleWlasne(object obiekt, string nazwaPola, object wartosc)
    {
        _ = SuDokumentyManager;
        if (obiekt is not SuDokument dokument) throw new COMException("Own fields are kept on documents only.");

        dokument.UstawPoleWlasne(nazwaPola, wartosc);
    }
}
