// Stand-in for a document of InsERT's Sfera COM interop (Subiekt GT and Navireo, whose stand-ins both compile
// this file), with its positions: the members the Subiekt (006) and Navireo (009) workers call. A document is a
// handle on a row of the session's database (SferaBaza), or a new one until it is saved; a closed handle refuses
// further use.
namespace InsERT;

public class SuDokument
{
    private readonly SferaBaza _baza;
    private bool _zamkniety;

    internal SuDokument(SferaBaza baza, string symbol, int typ)
    {
        _baza = baza;
        Symbol = symbol;
        Typ = typ;
        Pozycje = new SuPozycje(this);
        PozycjeBrakujace = new SuPozycjeBrakujace(this);
    }

    internal string Symbol { get; }
    internal int Typ { get; }
    internal int Id { get; set; }
    internal int? OdbiorcaId { get; set; }
    internal int? PlatnikId { get; set; }
    internal int? NaPodstawieId { get; set; }
    internal List<SuPozycja> Lista { get; } = new();

    /// <summary>Empty until the document is saved.</summary>
    public object NumerPelny { get; internal set; } = "";

    public int? MagazynId { get; set; }
    public int? MagazynNadawczyId { get => MagazynId; set => MagazynId = value; }
    public int? MagazynOdbiorczyId { get; set; }

    /// <summary>Kept on the handle only: no worker's SQL reads a document's category, so the schemas have no column for it.</summary>
    public int? KategoriaId { get; set; }

    public string? Uwagi { get; set; }

    public SuPozycje Pozycje { get; }

    public SuPozycjeBrakujace PozycjeBrakujace { get; }

    public void NaPodstawie(int dokumentId)
    {
        SprawdzNowy();
        _baza.NaPodstawie(this, dokumentId);
    }

    /// <summary>Saves a new document; one without positions is refused, and so is saving a loaded one again.</summary>
    public void Zapisz()
    {
        SprawdzNowy();
        if (Lista.Count == 0) throw SferaErrors.Refused("The document has no positions");

        _baza.Zapisz(this);
    }

    public void Zamknij() => _zamkniety = true;

    internal void UstawPoleWlasne(string nazwaPola, object wartosc)
    {
        SprawdzOtwarty();
        if (Id == 0) throw SferaErrors.Refused($"Own field '{nazwaPola}' can only be set on a saved document");

        _baza.UstawPoleWlasne(this, nazwaPola, wartosc);
    }

    internal void SprawdzOtwarty()
    {
        if (_zamkniety) throw SferaErrors.Refused("The document is closed");
    }

    private void SprawdzNowy()
    {
        SprawdzOtwarty();
        if (Id != 0) throw SferaErrors.Refused($"Document {Id} is already saved");
    }
}

public class SuPozycje
{
    private readonly SuDokument _dokument;

    internal SuPozycje(SuDokument dokument) => _dokument = dokument;

    /// <summary>Adds a position of the product with one unit.</summary>
    public object Dodaj(int towarId)
    {
        _dokument.SprawdzOtwarty();
        var pozycja = new SuPozycja { TowarId = towarId, IloscJm = 1 };
        _dokument.Lista.Add(pozycja);
        return pozycja;
    }
}

public class SuPozycja
{
    internal int TowarId { get; init; }
    public decimal IloscJm { get; set; }
}

/// <summary>
/// The positions whose quantity the last refused save found missing from the warehouse's stock.
/// </summary>
public class SuPozycjeBrakujace
{
    private readonly SuDokument _dokument;
    private List<(SuPozycja Pozycja, decimal Dostepne)> _braki = new();

    internal SuPozycjeBrakujace(SuDokument dokument) => _dokument = dokument;

    public int Liczba => _braki.Count;

    /// <summary>No reservations are kept here, so there are none to pass over.</summary>
    public bool PomijanieRezerwacji { get; set; }

    /// <summary>Cuts each missing position to the stock there is; one with none left leaves the document.</summary>
    public void ZmniejszIlosciNaPozycjach()
    {
        foreach (var (pozycja, dostepne) in _braki)
        {
            pozycja.IloscJm = dostepne;
            if (dostepne <= 0) _dokument.Lista.Remove(pozycja);
        }
        _braki = new();
    }

    internal void Ustaw(List<(SuPozycja Pozycja, decimal Dostepne)> braki) => _braki = braki;
}
