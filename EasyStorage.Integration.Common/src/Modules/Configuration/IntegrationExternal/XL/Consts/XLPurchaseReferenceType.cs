/*
 * Purchase reference type codes whose values equal their member names exactly, capitals included;
 * for example, PzKor holds "PzKor".
 */
namespace EasyStorage.Integration.Common.Modules.Configuration.IntegrationExternal.XL.Consts
{
    public class XLPurchaseReferenceType
    {
        public const string Pz = "Pz";
        public const string PzKor = "PzKor";
        public const string Mmp = "Mmp";
        public const string Pm = "Pm";
    }
}
