// Stand-in for the Subiekt application object of InsERT's Sfera COM interop (Subiekt GT), and its window:
// the members the Subiekt worker (006) calls. It runs inside the calling process, on the database of its start.
namespace InsERT;

public class Subiekt
{
    internal Subiekt(SferaBaza baza) => SuDokumentyManager = new SuDokumentyManager(baza);

    public Okno Okno { get; } = new();

    public int IdentyfikatorProcesu => Environment.ProcessId;

    public SuDokumentyManager SuDokumentyManager { get; }

    public bool Zakoncz() => true;

    /// <summary>Stores an own field of a saved document at once; anything other than a document is refused.</summary>
    public void UstawPoleWlasne(object obiekt, string nazwaPola, object wartosc)
    {
        if (obiekt is not SuDokument dokument) throw SferaErrors.Refused($"Own field '{nazwaPola}' can only be set on a document");

        dokument.UstawPoleWlasne(nazwaPola, wartosc);
    }
}

public class Okno
{
    public bool Widoczne { get; set; } = true;
}
