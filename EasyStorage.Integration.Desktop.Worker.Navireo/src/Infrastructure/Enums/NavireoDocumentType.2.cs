using System;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums;

public enum NavireoDocumentType
{
    Unknown = Int32.MinValue, //Unknown

    MM = 9, //Przesunięcie międzymagazynowe (MM)
    PZ = 10, //Faktura zakupu (PZ)
    WZ = 11, //Faktura sprzedaży (WZ)
    PW = 12, //Przyjęcie wewnętrze (PW)
    RW = 13, //Rozchód wewnętrzny (RW)
    ZD = 15, //Zamówienie do dostawcy (ZD)
    ZK = 16, //Zamówienie od klienta (ZK)
}
