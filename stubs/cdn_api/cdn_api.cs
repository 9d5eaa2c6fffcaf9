// Stand-in for cdn_api (the XL ERP's API, not served here): the calls the XL worker makes. Sessions and
// documents live in this process's memory; every call answers 0 when it worked, otherwise an error code
// that XLOpisBledu describes.
namespace cdn_api;

public static class cdn_api
{
    public const int UnknownSession = 1;
    public const int UnknownDocumentHandle = 2;
    public const int DocumentNotFound = 3;
    public const int NoLicence = 4;

    private const int CompanyId = 1;

    private static readonly Dictionary<int, string> ErrorDescriptions = new()
    {
        [UnknownSession] = "No open session has this id.",
        [UnknownDocumentHandle] = "No open document has this handle.",
        [DocumentNotFound] = "No document has this GID.",
        [NoLicence] = "The licence key server gave no licence.",
    };

    // Symbols of the document types the worker creates (its XlEntityTypeEnum); other types number with the type.
    private static readonly Dictionary<int, string> TypeSymbols = new() { [1603] = "MMW", [1616] = "RW", [1617] = "PW" };

    private static readonly object Lock = new();
    private static readonly HashSet<int> Sessions = new();
    private static readonly Dictionary<int, Document> OpenDocuments = new();
    private static readonly List<Document> Documents = new();
    private static readonly Dictionary<int, int> LastNumbers = new();
    private static int _lastId;

    private class Document
    {
        public int GIDTyp;
        public int GIDNumer;
        public string Number;
        public bool InBuffer;
        public readonly List<XLDokumentElemInfo_20220> Positions = new();
    }

    /// <summary>
    /// A session needs a licence from the key server (SerwerKlucza); no licence server answers here, so every
    /// login is refused and no session opens.
    /// </summary>
    public static int XLLogin(XLLoginInfo_20220 loginInfo, ref int sessionId) => NoLicence;

    public static int XLLogout(int sessionId)
    {
        lock (Lock)
        {
            return Sessions.Remove(sessionId) ? 0 : UnknownSession;
        }
    }

    public static int XLOpisBledu(XLKomunikatInfo_20220 info)
    {
        info.OpisBledu = ErrorDescriptions.GetValueOrDefault(info.Blad, $"Error {info.Blad}.");
        return 0;
    }

    /// <summary>
    /// Opens a new document of the header's type and fills in its GID; it gets its number when closed.
    /// </summary>
    public static int XLNowyDokument(int sessionId, ref int documentHandle, XLDokumentNagInfo_20220 header)
    {
        lock (Lock)
        {
            if (!Sessions.Contains(sessionId)) return UnknownSession;

            var document = new Document { GIDTyp = header.Typ, GIDNumer = ++_lastId, InBuffer = true };
            var symbol = TypeSymbols.GetValueOrDefault(header.Typ, header.Typ.ToString());
            var sequence = LastNumbers[header.Typ] = LastNumbers.GetValueOrDefault(header.Typ) + 1;
            document.Number = string.IsNullOrEmpty(header.Seria) ? $"{symbol}-{sequence}" : $"{symbol}-{sequence}/{header.Seria}";
            Documents.Add(document);

            header.GIDTyp = document.GIDTyp;
            header.GIDFirma = CompanyId;
            header.GIDNumer = document.GIDNumer;
            header.GIDLp = 0;
            documentHandle = ++_lastId;
            OpenDocuments[documentHandle] = document;
            return 0;
        }
    }

    public static int XLDodajPozycje(int documentHandle, XLDokumentElemInfo_20220 position)
    {
        lock (Lock)
        {
            if (!OpenDocuments.TryGetValue(documentHandle, out var document)) return UnknownDocumentHandle;

            document.Positions.Add(position);
            return 0;
        }
    }

    public static int XLOtworzDokument(int sessionId, ref int documentHandle, XLOtwarcieNagInfo_20220 info) =>
        Open(sessionId, ref documentHandle, info.GIDTyp, info.GIDNumer);

    public static int XLOtworzDokumentMag(int sessionId, ref int documentHandle, XLOtwarcieMagNagInfo_20220 info) =>
        Open(sessionId, ref documentHandle, info.GIDTyp, info.GIDNumer);

    /// <summary>
    /// Tryb -1 deletes the document, 0 confirms it, 1 keeps it in the buffer.
    /// </summary>
    public static int XLZamknijDokument(int documentHandle, XLZamkniecieDokumentuInfo_20220 info) => Close(documentHandle, info.Tryb);

    public static int XLZamknijDokumentMag(int documentHandle, XLZamkniecieDokumentuMagInfo_20220 info) => Close(documentHandle, info.Tryb);

    public static int XLPobierzNumerDokumentu(XLNumerDokumentuInfo_20220 info)
    {
        lock (Lock)
        {
            var document = Documents.FirstOrDefault(d => d.GIDTyp == info.GIDTyp && d.GIDNumer == info.GIDNumer);
            if (document == null) return DocumentNotFound;

            info.NumerDokumentu = document.Number;
            return 0;
        }
    }

    private static int Open(int sessionId, ref int documentHandle, int gidTyp, int gidNumer)
    {
        lock (Lock)
        {
            if (!Sessions.Contains(sessionId)) return UnknownSession;
            var document = Documents.FirstOrDefault(d => d.GIDTyp == gidTyp && d.GIDNumer == gidNumer);
            if (document == null) return DocumentNotFound;

            documentHandle = ++_lastId;
            OpenDocuments[documentHandle] = document;
            return 0;
        }
    }

    private static int Close(int documentHandle, int mode)
    {
        lock (Lock)
        {
            if (!OpenDocuments.Remove(documentHandle, out var document)) return UnknownDocumentHandle;

            if (mode == -1) Documents.Remove(document);
            else document.InBuffer = mode == 1;
            return 0;
        }
    }
}
