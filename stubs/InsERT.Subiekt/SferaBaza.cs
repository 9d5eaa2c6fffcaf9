// Stand-in for the database work of InsERT's Sfera COM interop (Subiekt GT and Navireo, whose stand-ins both
// compile this file): a session works on the SQL Server database that its login names, the one that the
// workers' own SQL reads. Documents, their positions, stock and own fields are read and written in the tables
// and columns that the workers' SQL names.
using Dapper;
using Microsoft.Data.SqlClient;

namespace InsERT;

internal sealed class SferaBaza
{
    // The own-field object type (pw_Pole.pwp_TypObiektu) of each document type (dok__Dokument.dok_Typ).
    private static readonly Dictionary<int, int> TypyObiektow = new() { [9] = -27, [10] = -3, [11] = -4, [12] = -5, [13] = -6, [15] = -7, [16] = -8 };

    private readonly string _connectionString;
    private readonly string _operator;

    private SferaBaza(string connectionString, string operatorNazwa)
    {
        _connectionString = connectionString;
        _operator = operatorNazwa;
    }

    /// <summary>
    /// Opens the database of a login, as its SQL user or its Windows user, and finds the operator there
    /// (pd_Uzytkownik, by the column given); a database that does not open, or an operator it does not have, is
    /// refused.
    /// </summary>
    public static SferaBaza Zaloguj(string serwer, string baza, bool windows, string? uzytkownik, string? haslo, string kolumnaOperatora, object operatorId)
    {
        var builder = new SqlConnectionStringBuilder
        {
            DataSource = serwer, InitialCatalog = baza, IntegratedSecurity = windows, Encrypt = SqlConnectionEncryptOption.Optional
        };
        if (!windows)
        {
            builder.UserID = uzytkownik ?? "";
            builder.Password = haslo ?? "";
        }

        string? nazwa;
        try
        {
            using var connection = new SqlConnection(builder.ConnectionString);
            nazwa = connection.QueryFirstOrDefault<string>($"SELECT uz_Nazwisko FROM dbo.pd_Uzytkownik WHERE {kolumnaOperatora} = @operatorId", new { operatorId });
        }
        catch (SqlException e)
        {
            throw SferaErrors.Refused($"Cannot open database '{baza}' on '{serwer}': {e.Message}");
        }

        return new SferaBaza(builder.ConnectionString, nazwa ?? throw SferaErrors.Refused($"The database has no operator '{operatorId}'"));
    }

    /// <summary>
    /// The saved document with this id, or null when the database has none.
    /// </summary>
    public SuDokument? Wczytaj(int dokumentId)
    {
        using var connection = new SqlConnection(_connectionString);
        var naglowek = Naglowek(connection, dokumentId);
        return naglowek == null
            ? null
            : new SuDokument(this, "", naglowek.dok_Typ)
            {
                Id = naglowek.dok_Id, NumerPelny = naglowek.dok_NrPelny ?? "", MagazynId = naglowek.dok_MagId, OdbiorcaId = naglowek.dok_OdbiorcaId,
                PlatnikId = naglowek.dok_PlatnikId, Uwagi = naglowek.dok_Uwagi
            };
    }

    /// <summary>
    /// Makes the new document the realization of a saved one: its warehouse, parties and positions (those of an
    /// order, ob_DokHanId); an unknown document is refused.
    /// </summary>
    public void NaPodstawie(SuDokument dokument, int dokumentId)
    {
        using var connection = new SqlConnection(_connectionString);
        var zrodlo = Naglowek(connection, dokumentId) ?? throw SferaErrors.Refused($"Document {dokumentId} does not exist");

        dokument.NaPodstawieId = dokumentId;
        dokument.MagazynId = zrodlo.dok_MagId;
        dokument.OdbiorcaId = zrodlo.dok_OdbiorcaId;
        dokument.PlatnikId = zrodlo.dok_PlatnikId;
        foreach (var (towarId, ilosc) in connection.Query<(int, decimal)>("SELECT ob_TowId, ob_IloscMag FROM dbo.dok_Pozycja WHERE ob_DokHanId = @dokumentId", new { dokumentId }))
        {
            ((SuPozycja)dokument.Pozycje.Dodaj(towarId)).IloscJm = ilosc;
        }
    }

    /// <summary>
    /// Saves a new document, which takes its positions' quantities out of its warehouse (into the receiving one of
    /// an MM), with the next full number of its kind this year (e.g. MM 1/2026) and the operator as its issuer. A
    /// position whose quantity the warehouse's stock does not hold is refused and listed in PozycjeBrakujace.
    /// </summary>
    public void Zapisz(SuDokument dokument)
    {
        using var connection = new SqlConnection(_connectionString);
        connection.Open();
        using var transaction = connection.BeginTransaction();

        var pozycje = dokument.Lista;
        var stany = connection.Query<(int TowarId, decimal Stan)>("SELECT st_TowId, st_Stan FROM dbo.tw_Stan WHERE st_MagId = @MagazynId AND st_TowId IN @towary",
            new { dokument.MagazynId, towary = pozycje.Select(p => p.TowarId).Distinct() }, transaction).ToDictionary(s => s.TowarId, s => s.Stan);
        var braki = new List<(SuPozycja Pozycja, decimal Dostepne)>();
        foreach (var pozycja in pozycje)
        {
            var stan = stany.GetValueOrDefault(pozycja.TowarId);
            if (pozycja.IloscJm > stan) braki.Add((pozycja, stan));
            stany[pozycja.TowarId] = Math.Max(0, stan - pozycja.IloscJm);
        }
        if (braki.Count > 0)
        {
            dokument.PozycjeBrakujace.Ustaw(braki);
            throw SferaErrors.Refused($"{braki.Count} position(s) lack stock in warehouse {dokument.MagazynId}");
        }

        var rok = DateTime.Now.Year;
        var numer = connection.Query<string>("SELECT dok_NrPelny FROM dbo.dok__Dokument WHERE dok_NrPelny LIKE @wzorzec",
                new { wzorzec = $"{dokument.Symbol} %/{rok}" }, transaction)
            .Select(n => int.TryParse(n[(dokument.Symbol.Length + 1)..^($"/{rok}".Length)], out var zajety) ? zajety : 0).DefaultIfEmpty().Max() + 1;
        var numerPelny = $"{dokument.Symbol} {numer}/{rok}";
        var id = connection.ExecuteScalar<int>("""
            INSERT INTO dbo.dok__Dokument (dok_Typ, dok_NrPelny, dok_DataMag, dok_MagId, dok_OdbiorcaId, dok_PlatnikId, dok_Uwagi, dok_Wystawil)
            VALUES (@Typ, @numerPelny, @data, @MagazynId, @odbiorcaId, @PlatnikId, @Uwagi, @wystawil);
            SELECT CAST(SCOPE_IDENTITY() AS int)
            """,
            new
            {
                dokument.Typ, numerPelny, data = DateTime.Now, dokument.MagazynId, odbiorcaId = dokument.MagazynOdbiorczyId ?? dokument.OdbiorcaId, dokument.PlatnikId,
                dokument.Uwagi, wystawil = _operator
            }, transaction);

        foreach (var pozycja in pozycje)
        {
            var wartosci = new { id, pozycja.TowarId, pozycja.IloscJm, dokument.MagazynId, dokument.MagazynOdbiorczyId };
            connection.Execute("INSERT INTO dbo.dok_Pozycja (ob_DokMagId, ob_TowId, ob_IloscMag) VALUES (@id, @TowarId, @IloscJm)", wartosci, transaction);
            connection.Execute("UPDATE dbo.tw_Stan SET st_Stan = st_Stan - @IloscJm WHERE st_TowId = @TowarId AND st_MagId = @MagazynId", wartosci, transaction);
            if (dokument.MagazynOdbiorczyId != null &&
                connection.Execute("UPDATE dbo.tw_Stan SET st_Stan = st_Stan + @IloscJm WHERE st_TowId = @TowarId AND st_MagId = @MagazynOdbiorczyId", wartosci, transaction) == 0)
            {
                connection.Execute("INSERT INTO dbo.tw_Stan (st_TowId, st_MagId, st_Stan) VALUES (@TowarId, @MagazynOdbiorczyId, @IloscJm)", wartosci, transaction);
            }
        }

        if (dokument.NaPodstawieId != null)
        {
            connection.Execute("UPDATE dbo.dok__Dokument SET dok_DoDokId = @id, dok_DoDokNrPelny = @numerPelny WHERE dok_Id = @NaPodstawieId",
                new { id, numerPelny, dokument.NaPodstawieId }, transaction);
        }

        transaction.Commit();
        dokument.Id = id;
        dokument.NumerPelny = numerPelny;
    }

    /// <summary>
    /// Stores an own field of a saved document at once, in the pw_Dane column that pw_Pole names for the field
    /// on documents of its type; a field that the document's type does not have is refused.
    /// </summary>
    public void UstawPoleWlasne(SuDokument dokument, string nazwaPola, object wartosc)
    {
        using var connection = new SqlConnection(_connectionString);
        var pole = TypyObiektow.TryGetValue(dokument.Typ, out var typObiektu)
            ? connection.QueryFirstOrDefault<string>("SELECT TOP 1 pwp_Pole FROM dbo.pw_Pole WHERE pwp_TypObiektu = @typObiektu AND pwp_Nazwa = @nazwaPola",
                new { typObiektu, nazwaPola })
            : null;
        if (string.IsNullOrEmpty(pole)) throw SferaErrors.Refused($"Document {dokument.Id} has no own field '{nazwaPola}'");

        var kolumna = "[" + pole.Replace("]", "]]") + "]";
        var wartosci = new { dokument.Id, wartosc };
        if (connection.Execute($"UPDATE dbo.pw_Dane SET {kolumna} = @wartosc WHERE pwd_IdObiektu = @Id", wartosci) == 0)
        {
            connection.Execute($"INSERT INTO dbo.pw_Dane (pwd_IdObiektu, {kolumna}) VALUES (@Id, @wartosc)", wartosci);
        }
    }

    private static Dokument? Naglowek(SqlConnection connection, int dokumentId) =>
        connection.QueryFirstOrDefault<Dokument>(
            "SELECT dok_Id, dok_Typ, dok_NrPelny, dok_MagId, dok_OdbiorcaId, dok_PlatnikId, dok_Uwagi FROM dbo.dok__Dokument WHERE dok_Id = @dokumentId",
            new { dokumentId });

    private sealed class Dokument
    {
        public int dok_Id { get; set; }
        public int dok_Typ { get; set; }
        public string? dok_NrPelny { get; set; }
        public int? dok_MagId { get; set; }
        public int? dok_OdbiorcaId { get; set; }
        public int? dok_PlatnikId { get; set; }
        public string? dok_Uwagi { get; set; }
    }
}
