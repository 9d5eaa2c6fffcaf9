// Stand-in for the document manager of InsERT's Sfera COM interop (Subiekt GT and Navireo, whose stand-ins both
// compile this file): the members the Subiekt (006) and Navireo (009) workers call, on the session's database.
namespace InsERT;

public class SuDokumentyManager
{
    private readonly SferaBaza _baza;

    internal SuDokumentyManager(SferaBaza baza) => _baza = baza;

    /// <summary>The saved document with this id, or null when the database has none.</summary>
    public SuDokument? WczytajDokument(int dokumentId) => _baza.Wczytaj(dokumentId);

    public SuDokument DodajMM() => new(_baza, "MM", 9);

    public SuDokument DodajWZ() => new(_baza, "WZ", 11);

    public SuDokument DodajWZv() => new(_baza, "WZv", 11);
}
