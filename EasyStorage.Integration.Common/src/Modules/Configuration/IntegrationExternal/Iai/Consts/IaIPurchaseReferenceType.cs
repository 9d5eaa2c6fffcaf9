/*
 * Purchase reference type codes Mm and Pz, held as lowercase strings.
 */
namespace EasyStorage.Integration.Common.Modules.Configuration.IntegrationExternal.Iai.Consts
{
    public class IaIPurchaseReferenceType
    {
        public const string Mm = "mm";
        public const string Pz = "pz";
    }
}
