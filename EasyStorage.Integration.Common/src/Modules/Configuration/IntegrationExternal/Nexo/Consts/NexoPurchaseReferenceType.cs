/*
 * Purchase reference type codes Pz, Mm, Pw and Zd, each equal to its member name in lowercase.
 */
namespace EasyStorage.Integration.Common.Modules.Configuration.IntegrationExternal.Nexo.Consts
{
    public class NexoPurchaseReferenceType
    {
        public const string Pz = "pz";
        public const string Mm = "mm";
        public const string Pw = "pw";
        public const string Zd = "zd";
    }
}
