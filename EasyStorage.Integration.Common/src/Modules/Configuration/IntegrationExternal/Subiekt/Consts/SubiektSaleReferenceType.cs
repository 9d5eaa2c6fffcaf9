/*
 * Sale reference type codes. Wz and Zk are lowercase strings, while Mm and Rw keep a leading
 * capital.
 */
namespace EasyStorage.Integration.Common.Modules.Configuration.IntegrationExternal.Subiekt.Consts
{
    public class SubiektSaleReferenceType
    {
        public const string Wz = "wz";

        public const string Zk = "zk";
        public const string Mm = "Mm";
        public const string Rw = "Rw";
    }
}
