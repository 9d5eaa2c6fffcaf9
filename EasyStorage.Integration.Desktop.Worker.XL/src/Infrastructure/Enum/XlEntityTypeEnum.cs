/*
 * Maps XL GID type codes to names. DocumentHeaderIncome and DocumentHeaderExpense equal
 * DOCUMENT_PW and DOCUMENT_RW, so a switch treats each pair as one case.
 */
namespace EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;

public enum XlEntityTypeEnum
{
    UNKNOWN = 0,
    DOCUMENT_WZ = 2001,
    DOCUMENT_MMW = 1603,
    DOCUMENT_MMP = 1604,
    DOCUMENT_ZS = 960,
    DOCUMENT_ZS_ALTERNATIVE_TYPE = 9472,
    DOCUMENT_FS = 2033,
    DOCUMENT_PZKOR = 1497,
    DOCUMENT_PZ = 1489,
    DOCUMENT_PZI = 1490,
    DOCUMENT_PW = 1617,
    DOCUMENT_RW = 1616,
    DOCUMENT_PM = 1089,
    DOCUMENT_WM = 1601,
    DOCUMENT_RLS = 3584,
    DocumentHeaderIncome = DOCUMENT_PW,
    DocumentHeaderExpense = DOCUMENT_RW,
    STOCK_PRODUCT_SET = 0x10,
}
