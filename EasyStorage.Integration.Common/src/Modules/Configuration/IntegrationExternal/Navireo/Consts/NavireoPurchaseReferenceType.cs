/*
 * Purchase reference type codes Pz, Pw, Mm and Zd, each stored as its member name in lowercase.
 */
namespace EasyStorage.Integration.Common.Modules.Configuration.IntegrationExternal.Navireo.Consts
{
    public class NavireoPurchaseReferenceType
    {
        public const string Pz = "pz";
        public const string Pw = "pw";
        public const string Mm = "mm";
        public const string Zd = "zd";
    }
}
