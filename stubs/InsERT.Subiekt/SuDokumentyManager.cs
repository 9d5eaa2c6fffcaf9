// Stand-in for the document manager of InsERT's Sfera COM interop (Subiekt GT): the members the Subiekt
// worker (006) calls. The documents are kept in memory for the life of the process, shared by every
// Subiekt started in it; a saved document gets the next id and the next full number of its kind.
namespace InsERT;

public class SuDokumentyManager
{
    private static readonly object Lock = new();
    private static readonly Dictionary<int, SuDokument.Dane> Zapisane = new();
    private static readonly Dictionary<string, int> Numery = new();
    private static int _ostatnieId;

    public object DodajMM() => new SuDokument(new SuDokument.Dane("MM"));

    public object DodajWZ() => new SuDokument(new SuDokument.Dane("WZ"));

    public object DodajWZv() => new SuDokument(new SuDokument.Dane("WZv"));

    /// <summary>Opens a saved document; an id that no saved document has is refused.</summary>
    public SuDokument WczytajDokument(int dokumentId)
    {
        lock (Lock)
        {
            return Zapisane.TryGetValue(dokumentId, out var dane)
                ? new SuDokument(dane)
                : throw SferaErrors.Refused($"Document {dokumentId} does not exist");
        }
    }

    internal static void Zapisz(SuDokument.Dane dane)
    {
        lock (Lock)
        {
            if (dane.Id > 0)
            {
                return;
            }

            Numery[dane.Symbol] = Numery.GetValueOrDefault(dane.Symbol) + 1;
            dane.Id = ++_ostatnieId;
            dane.NumerPelny = $"{dane.Symbol} {Numery[dane.Symbol]}/{DateTime.Now.Year}";
            Zapisane[dane.Id] = dane;
        }
    }

    internal static void UstawPoleWlasne(int dokumentId, string nazwaPola, object wartosc)
    {
        lock (Lock)
        {
            Zapisane[dokumentId].PolaWlasne[nazwaPola] = wartosc;
        }
    }

    internal static bool Istnieje(int dokumentId)
    {
        lock (Lock)
        {
            return Zapisane.ContainsKey(dokumentId);
        }
    }
}
