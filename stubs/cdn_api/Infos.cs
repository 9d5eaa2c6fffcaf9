// Stand-in for cdn_api (the XL ERP's API, not served here): the info types the XL worker fills and reads,
// with only the fields it uses. They are classes, so a call fills them in where the caller reads them back.
namespace cdn_api;

public class XLLoginInfo_20220
{
    public int Wersja;
    public string ProgramID;
    public string OpeIdent;
    public string OpeHaslo;
    public int TrybWsadowy;
    public int Winieta;
    public int UtworzWlasnaSesje;
    public string Baza;
    public string SerwerKlucza;
}

public class XLKomunikatInfo_20220
{
    public int Wersja;
    public int Blad;
    public int Funkcja;
    public string OpisBledu;
}

public class XLDokumentNagInfo_20220
{
    public int Wersja;
    public int Typ;
    public int Tryb;
    public string MagazynZ;
    public string MagazynD;
    public string Opis;
    public string Seria;
    public string Akronim;
    public int ZamNumer;
    public int ZamTyp;
    public int ZamLp;
    public int GIDTyp;
    public int GIDFirma;
    public int GIDNumer;
    public int GIDLp;
}

public class XLDokumentElemInfo_20220
{
    public int Wersja;
    public string TowarKod;
    public string Ilosc;
    public int ZamNumer;
    public int ZamTyp;
    public int ZamLp;
    public string CenaP;
    public string Cena;
}

public class XLZamkniecieDokumentuInfo_20220
{
    public int Wersja;
    public int Tryb;
}

public class XLZamkniecieDokumentuMagInfo_20220
{
    public int Wersja;
    public int Tryb;
}

public class XLOtwarcieNagInfo_20220
{
    public int Wersja;
    public int GIDTyp;
    public int GIDFirma;
    public int GIDNumer;
    public int GIDLp;
}

public class XLOtwarcieMagNagInfo_20220
{
    public int Wersja;
    public int GIDTyp;
    public int GIDFirma;
    public int GIDNumer;
    public int GIDLp;
}

public class XLNumerDokumentuInfo_20220
{
    public int Wersja;
    public int GIDTyp;
    public int GIDFirma;
    public int GIDNumer;
    public int GIDLp;
    public string NumerDokumentu;
}
