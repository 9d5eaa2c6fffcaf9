/*
 * Seven sale reference type codes. Each string is identical to its member name with the leading
 * capital kept, so Rls holds "Rls".
 */
namespace EasyStorage.Integration.Common.Modules.Configuration.IntegrationExternal.XL.Consts
{
    public class XLSaleReferenceType
    {
        public const string Wz = "Wz";
        public const string Mm = "Mm";
        public const string Fs = "Fs";

        public const string Zs = "Zs";
        public const string Wm = "Wm";
        public const string Rls = "Rls";
        public const string Rw = "Rw";
    }
}
