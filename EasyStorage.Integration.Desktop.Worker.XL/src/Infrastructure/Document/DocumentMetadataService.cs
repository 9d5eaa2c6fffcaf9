using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;
using System;
namespace EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Document;

public class DocumentMetadataService
{
    /// <summary>
    /// Determines the documnet source type, to set proper number prefix for documents created in optima
    /// </summary>
    /// <param name="documententityType"></param>
    /// <returns>Source type as string to use it later with number generator</returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public string GetDocumentSourceType(XlEntityTypeEnum documententityType)
    {
        //Kod Źródła dokumentu (GIDTyp)
        //64480 - Zmian cen
        //2001 - Sprzedaż
        //60673 - UPO
        //4608 - Programowanie cen z dok.
        //61248 - FCuao
        //1489 - Paragon
        //4864 - Listy kompletacji MAG
        //64992 - Oszacowanie
        //4544 - Opakowania zwrotne
        //960 - Zamówienie sprzedaży
        //320 - Preliminarz
        //1593 - Konsumpcja
        //1457 - Zamówienie otwarte
        //1601 - Wymiana WMM
        //1603 - Wymiana WMW
        //2033 - Faktura sprzedaży
        //1617 - PWmag
        //1616 - RWmag
        //1073 - Reklamacja Rozliczenie
        //1097 - Rozliczenie z magazynem
        //2017 - Parometro
        //1497 - Pro-forma
        //3584 - Rozchód wyrobu gotowego
        return documententityType switch
        {
            XlEntityTypeEnum.UNKNOWN or XlEntityTypeEnum.STOCK_PRODUCT_SET or XlEntityTypeEnum.DOCUMENT_PW => throw new ArgumentOutOfRangeException(),
            XlEntityTypeEnum.DOCUMENT_RW => "xl-rw",
            XlEntityTypeEnum.DOCUMENT_WZ => "xl-wz",
            XlEntityTypeEnum.DOCUMENT_MMW => "xl-mmw",
            XlEntityTypeEnum.DOCUMENT_ZS => "xl-zs",
            XlEntityTypeEnum.DOCUMENT_ZS_ALTERNATIVE_TYPE => "xl-zs",
            XlEntityTypeEnum.DOCUMENT_WM => "xl-wm",
            XlEntityTypeEnum.DOCUMENT_RLS => "xl-rls",
            _ => "xl",
        };
    }

    /// <summary>
    /// Determine the document reference type, to set proper optima doc type parameter, corresponding to source item
    /// </summary>
    /// <param name="documentEntityType"></param>
    /// <returns></returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public string GetDocumentReferenceType(XlEntityTypeEnum documentEntityType) =>
       documentEntityType switch
       {
           XlEntityTypeEnum.DOCUMENT_WZ => "Wz",
           XlEntityTypeEnum.DOCUMENT_MMW => "Mm",
           XlEntityTypeEnum.DOCUMENT_FS => "Fs",
           XlEntityTypeEnum.DOCUMENT_WM => "Wm",
           XlEntityTypeEnum.DOCUMENT_RLS => "Rls",
           XlEntityTypeEnum.DOCUMENT_MMP => "Mmp",
           XlEntityTypeEnum.DOCUMENT_PM => "Pm",
           XlEntityTypeEnum.DOCUMENT_RW => "Rw",
           XlEntityTypeEnum.DOCUMENT_PZ => "Pz",
           XlEntityTypeEnum.DOCUMENT_PZI => "Pz",
           XlEntityTypeEnum.DOCUMENT_PZKOR => "Pz",
           XlEntityTypeEnum.DOCUMENT_ZS => "Zs",
           XlEntityTypeEnum.DOCUMENT_ZS_ALTERNATIVE_TYPE => "Zs",
           _ => throw new ArgumentOutOfRangeException(nameof(documentEntityType))
       };
}
