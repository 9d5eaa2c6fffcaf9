// Stand-in for a document of InsERT's Sfera COM interop (Subiekt GT), with its positions: the members the
// Subiekt worker (006) calls. A document is a handle on data kept by SuDokumentyManager; a closed handle
// refuses further use.
namespace InsERT;

public class SuDokument
{
    private readonly Dane _dane;
    private bool _zamkniety;

    internal SuDokument(Dane dane)
    {
        _dane = dane;
        Pozycje = new SuPozycje(dane);
    }

    internal int Identyfikator => _dane.Id;

    /// <summary>Null until the document is saved.</summary>
    public object? NumerPelny => _dane.NumerPelny;

    public int? MagazynId { get => _dane.MagazynId; set => _dane.MagazynId = value; }
    public int? MagazynNadawczyId { get => _dane.MagazynId; set => _dane.MagazynId = value; }
    public int? MagazynOdbiorczyId { get => _dane.MagazynOdbiorczyId; set => _dane.MagazynOdbiorczyId = value; }
    public int? KategoriaId { get => _dane.KategoriaId; set => _dane.KategoriaId = value; }
    public string Uwagi { get => _dane.Uwagi; set => _dane.Uwagi = value; }

    public SuPozycje Pozycje { get; }

    /// <summary>No stock is kept here, so no position ever lacks stock.</summary>
    public SuPozycjeBrakujace PozycjeBrakujace { get; } = new();

    /// <summary>Makes this document the realization of a saved one; an unknown source document is refused.</summary>
    public void NaPodstawie(int dokumentId)
    {
        if (!SuDokumentyManager.Istnieje(dokumentId))
        {
            throw SferaErrors.Refused($"Document {dokumentId} does not exist");
        }

        _dane.NaPodstawieId = dokumentId;
    }

    public void Zapisz()
    {
        if (_zamkniety)
        {
            throw SferaErrors.Refused("The document is closed");
        }

        SuDokumentyManager.Zapisz(_dane);
    }

    public void Zamknij() => _zamkniety = true;

    internal sealed class Dane(string symbol)
    {
        public string Symbol { get; } = symbol;
        public int Id { get; set; }
        public string? NumerPelny { get; set; }
        public int? MagazynId { get; set; }
        public int? MagazynOdbiorczyId { get; set; }
        public int? KategoriaId { get; set; }
        public string Uwagi { get; set; } = "";
        public int? NaPodstawieId { get; set; }
        public List<SuPozycja> Pozycje { get; } = new();
        public Dictionary<string, object> PolaWlasne { get; } = new();
    }
}

public class SuPozycje
{
    private readonly SuDokument.Dane _dane;

    internal SuPozycje(SuDokument.Dane dane)
    {
        _dane = dane;
    }

    public object Dodaj(object towarId)
    {
        var pozycja = new SuPozycja { TowarId = Convert.ToInt32(towarId) };
        _dane.Pozycje.Add(pozycja);
        return pozycja;
    }
}

public class SuPozycja
{
    internal int TowarId { get; set; }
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
