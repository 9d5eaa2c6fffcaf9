// Stand-in for Navireo's Sfera document manager, documents and their positions (the COM interop is not
// served here): what the Navireo worker (009) calls. Saved documents are kept in memory for the life of the
// process, each given an id and a full number when first saved.
using System.Runtime.InteropServices;

namespace InsERT;

public class SuDokumentyManager
{
    private static readonly object Lock = new();
    private static readonly Dictionary<int, SuDokument> Dokumenty = new();
    private static readonly Dictionary<string, int> Numery = new();

    /// <summary>The saved document with this id, opened again; null when there is none.</summary>
    public SuDokument? WczytajDokument(int id)
    {
        lock (Lock)
        {
            if (!Dokumenty.TryGetValue(id, out var dokument)) return null;

            dokument.Otworz();
            return dokument;
        }
    }

    public SuDokument DodajMM() => new("MM");

    internal static void Zapisz(SuDokument dokument)
    {
        lock (Lock)
        {
            if (dokument.Id != 0) return;

            Numery[dokument.Symbol] = Numery.GetValueOrDefault(dokument.Symbol) + 1;
            dokument.Id = Dokumenty.Count + 1;
            dokument.NumerPelny = $"{dokument.Symbol} {Numery[dokument.Symbol]}/{DateTime.Now.Year}";
            Dokumenty.Add(dokument.Id, dokument);
        }
    }
}

public class SuDokument
{
    private readonly Dictionary<string, object> _polaWlasne = new();
    private bool _zamkniety;

    internal SuDokument(string symbol)
    {
        Symbol = symbol;
        Pozycje = new SuPozycje(this);
    }

    internal string Symbol { get; }
    internal int Id { get; set; }

    public int MagazynNadawczyId { get; set; }
    public int MagazynOdbiorczyId { get; set; }
    public int KategoriaId { get; set; }
    public string? Uwagi { get; set; }

    /// <summary>Empty until the document is saved.</summary>
    public object NumerPelny { get; internal set; } = string.Empty;

    public SuPozycje Pozycje { get; }

    /// <summary>The stand-in keeps no stock, so no position lacks quantity.</summary>
    public SuPozycjeBrakujace PozycjeBrakujace { get; } = new();

    /// <summary>A document without positions is refused.</summary>
    public void Zapisz()
    {
        SprawdzOtwarty();
        if (Pozycje.Liczba == 0) throw new COMException("The document has no positions.");

        SuDokumentyManager.Zapisz(this);
    }

    public void Zamknij() => _zamkniety = true;

    internal void Otworz() => _zamkniety = false;

    internal void UstawPoleWlasne(string nazwaPola, object wartosc)
    {
        SprawdzOtwarty();
        if (Id == 0) throw new COMException("Own fields are set on saved documents only.");

        _polaWlasne[nazwaPola] = wartosc;
    }

    internal void SprawdzOtwarty()
    {
        if (_zamkniety) throw new COMException("The document is closed.");
    }
}

public class SuPozycje
{
    private readonly SuDokument _dokument;
    private readonly List<SuPozycja> _pozycje = new();

    internal SuPozycje(SuDokument dokument) => _dokument = dokument;

    internal int Liczba => _pozycje.Count;

    /// <summary>Adds a position of the product with one unit.</summary>
    public object Dodaj(int towarId)
    {
        _dokument.SprawdzOtwarty();
        var pozycja = new SuPozycja { TowarId = towarId, IloscJm = 1 };
        _pozycje.Add(pozycja);
        return pozycja;
    }
}

public class SuPozycja
{
    internal int TowarId { get; init; }
    public decimal IloscJm { get; set; }
}

public class SuPozycjeBrakujace
{
    public int Liczba => 0;
    public bool PomijanieRezerwacji { get; set; }

    public void ZmniejszIlosciNaPozycjach()
    {
    }
}
