// Stand-in for InsERT's GT launcher of the Sfera COM interop (Subiekt GT): the members the Subiekt worker
// (006) sets and calls. Uruchom starts no process; it hands out an in-process Subiekt on the database it names.
namespace InsERT;

public enum ProduktEnum
{
    gtaProduktSubiekt = 1
}

public enum AutentykacjaEnum
{
    gtaAutentykacjaWindows = 0,
    gtaAutentykacjaMieszana = 1
}

public class GTClass
{
    public ProduktEnum Produkt { get; set; }
    public string Serwer { get; set; } = "";
    public string Baza { get; set; } = "";
    public AutentykacjaEnum Autentykacja { get; set; }
    public string Uzytkownik { get; set; } = "";
    public string UzytkownikHaslo { get; set; } = "";
    public string Operator { get; set; } = "";
    public string OperatorHaslo { get; set; } = "";

    /// <summary>
    /// The running Subiekt, or a refusal for another product, a database that does not open with the given user,
    /// or an operator (by name) that the database does not have.
    /// </summary>
    public object Uruchom(int tryb, int opcje)
    {
        if (Produkt != ProduktEnum.gtaProduktSubiekt) throw SferaErrors.Refused("Only Subiekt can be started");

        return new Subiekt(SferaBaza.Zaloguj(Serwer, Baza, Autentykacja == AutentykacjaEnum.gtaAutentykacjaWindows, Uzytkownik, UzytkownikHaslo,
            "uz_Nazwisko", Operator));
    }
}
