/*
 * Print document formats; PrintNodeClient sends Pdf as pdf_uri and others as raw_uri.
 */
namespace EasyStorage.Common.Infrastructure.Printing;

public enum PrintType
{
    Pdf,
    Zpl
}
