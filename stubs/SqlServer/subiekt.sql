-- Schema of the Subiekt GT database for the SQL Server stand-in: the tables and columns that the Subiekt
-- worker's SQL names (SQLite's dialect, text compared case-insensitively), and the operators (pd_Uzytkownik, as
-- the Navireo worker's SQL names them) that its Sfera login looks up; no rows. Own-field columns (pw_Dane's,
-- which pw_Pole.pwp_Pole names, and tw__Towar's tw_Pole1 to 8) are declared like any other column.
CREATE TABLE dok__Dokument (dok_Id INTEGER PRIMARY KEY, dok_Typ INT, dok_NrPelny NVARCHAR(30) COLLATE NOCASE, dok_DataMag DATETIME,
    dok_Uwagi NVARCHAR(500) COLLATE NOCASE, dok_Wystawil NVARCHAR(40) COLLATE NOCASE, dok_DoDokId INT, dok_DoDokNrPelny NVARCHAR(30) COLLATE NOCASE,
    dok_MagId INT, dok_OdbiorcaId INT, dok_PlatnikId INT, dok_AdresDostawyAdreshId INT);
CREATE TABLE dok_Pozycja (ob_Id INTEGER PRIMARY KEY, ob_DokHanId INT, ob_DokMagId INT, ob_TowId INT, ob_IloscMag DECIMAL(16, 4));
CREATE TABLE tw__Towar (tw_Id INT PRIMARY KEY, tw_Symbol NVARCHAR(20) COLLATE NOCASE, tw_Nazwa NVARCHAR(50) COLLATE NOCASE,
    tw_PodstKodKresk NVARCHAR(20) COLLATE NOCASE, tw_Opis NVARCHAR(255) COLLATE NOCASE, tw_Masa DECIMAL(12, 4), tw_JednMiary NVARCHAR(10) COLLATE NOCASE,
    tw_IdGrupa INT, tw_IdProducenta INT, tw_Rodzaj INT, tw_Zablokowany BIT,
    tw_Pole1 NVARCHAR(50) COLLATE NOCASE, tw_Pole2 NVARCHAR(50) COLLATE NOCASE, tw_Pole3 NVARCHAR(50) COLLATE NOCASE, tw_Pole4 NVARCHAR(50) COLLATE NOCASE,
    tw_Pole5 NVARCHAR(50) COLLATE NOCASE, tw_Pole6 NVARCHAR(50) COLLATE NOCASE, tw_Pole7 NVARCHAR(50) COLLATE NOCASE, tw_Pole8 NVARCHAR(50) COLLATE NOCASE);
CREATE TABLE tw_Stan (st_TowId INT, st_MagId INT, st_Stan DECIMAL(16, 4));
CREATE TABLE tw_KodKreskowy (kk_IdTowar INT, kk_Kod NVARCHAR(20) COLLATE NOCASE);
CREATE TABLE tw_Parametr (twp_Nazwa1 NVARCHAR(50) COLLATE NOCASE, twp_Nazwa2 NVARCHAR(50) COLLATE NOCASE, twp_Nazwa3 NVARCHAR(50) COLLATE NOCASE,
    twp_Nazwa4 NVARCHAR(50) COLLATE NOCASE, twp_Nazwa5 NVARCHAR(50) COLLATE NOCASE, twp_Nazwa6 NVARCHAR(50) COLLATE NOCASE,
    twp_Nazwa7 NVARCHAR(50) COLLATE NOCASE, twp_Nazwa8 NVARCHAR(50) COLLATE NOCASE);
CREATE TABLE tw_Komplet (kpl_IdKomplet INT, kpl_IdSkladnik INT, kpl_Liczba DECIMAL(16, 4));
CREATE TABLE sl_GrupaTw (grt_Id INT PRIMARY KEY, grt_Nazwa NVARCHAR(50) COLLATE NOCASE);
CREATE TABLE sl_Magazyn (mag_Id INT PRIMARY KEY, mag_Symbol NVARCHAR(3) COLLATE NOCASE, mag_Nazwa NVARCHAR(50) COLLATE NOCASE);
CREATE TABLE sl_Kategoria (kat_Id INT PRIMARY KEY, kat_Nazwa NVARCHAR(50) COLLATE NOCASE, kat_Typ INT, kat_Podtytul NVARCHAR(50) COLLATE NOCASE);
CREATE TABLE sl_Tresc (sltr_Id INT PRIMARY KEY, sltr_Tresc NVARCHAR(255) COLLATE NOCASE);
CREATE TABLE pw_Pole (pwp_TypObiektu INT, pwp_Nazwa NVARCHAR(50) COLLATE NOCASE, pwp_Pole NVARCHAR(50) COLLATE NOCASE);
CREATE TABLE pw_Dane (pwd_IdObiektu INT, pwd_Liczba1 INT, pwd_Liczba2 INT, pwd_Tekst1 NVARCHAR(255) COLLATE NOCASE,
    pwd_Tekst2 NVARCHAR(255) COLLATE NOCASE, pwd_Tekst3 NVARCHAR(255) COLLATE NOCASE, pwd_Tekst4 NVARCHAR(255) COLLATE NOCASE);
CREATE TABLE kh__Kontrahent (kh_Id INT PRIMARY KEY, kh_Symbol NVARCHAR(20) COLLATE NOCASE);
CREATE TABLE adr__Ewid (adr_IdObiektu INT, adr_TypAdresu INT, adr_NazwaPelna NVARCHAR(255) COLLATE NOCASE, adr_Adres NVARCHAR(60) COLLATE NOCASE,
    adr_Miejscowosc NVARCHAR(40) COLLATE NOCASE, adr_Kod NVARCHAR(8) COLLATE NOCASE, adr_NIP NVARCHAR(20) COLLATE NOCASE,
    adr_Telefon NVARCHAR(35) COLLATE NOCASE, adr_IdPanstwo INT);
CREATE TABLE adr_Historia (adrh_Id INT PRIMARY KEY, adrh_Nazwa NVARCHAR(255) COLLATE NOCASE, adrh_Adres NVARCHAR(60) COLLATE NOCASE,
    adrh_Miejscowosc NVARCHAR(40) COLLATE NOCASE, adrh_Kod NVARCHAR(8) COLLATE NOCASE, adrh_NIP NVARCHAR(20) COLLATE NOCASE,
    adrh_Telefon NVARCHAR(35) COLLATE NOCASE, adrh_IdPanstwo INT);
CREATE TABLE sl_Panstwo (pa_Id INT PRIMARY KEY, pa_KodPanstwaISO NVARCHAR(2) COLLATE NOCASE);
CREATE TABLE pd_Uzytkownik (uz_Id INT PRIMARY KEY, uz_Nazwisko NVARCHAR(50) COLLATE NOCASE);
