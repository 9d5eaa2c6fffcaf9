/*
 * Two document type choices, Wz and WzWithVat, with implicit values 0 and 1.
 */
namespace EasyStorage.Integration.Common.Modules.Configuration.IntegrationExternal.Subiekt.Enums
{
    public enum SubiektZkOrderRealizationDocumentTypeEnum
    {
        Wz,
        WzWithVat,
    }
}
