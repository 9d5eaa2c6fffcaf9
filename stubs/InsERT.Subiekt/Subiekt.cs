// Stand-in for the Subiekt application object of InsERT's Sfera COM interop (Subiekt GT), and its window:
// the members the Subiekt worker (006) calls. It runs inside the calling process.
namespace InsERT;

public class Subiekt
{
    public Okno Okno { get; } = new();

    public int IdentyfikatorProcesu => Environment.ProcessId;

    public SuDokumentyManager SuDokumentyManager { get; } = new();

    public bool Zakoncz() => true;

    /// <summary>Stores an own field of a saved document at once; anything other than a saved document is refused.</summary>
    public void UstawPoleWlasne(object obiekt, string nazwaPola, object wartosc)
    {
        if (obiekt is not SuDokument { Identyfikator: > 0 } dokument)
        {
            throw SferaErrors.Refused($"Own field '{nazwaPola}' can only be set on a saved document");
        }

        SuDokumentyManager.UstawPoleWlasne(dokument.Identyfikator, nazwaPola, wartosc);
    }
}

public class Okno
{
    public bool Widoczne { get; set; } = true;
}
