/*
 * Sale reference type codes Mm and Order, held as lowercase strings.
 */
namespace EasyStorage.Integration.Common.Modules.Configuration.IntegrationExternal.Iai.Consts
{
    public class IaISaleReferenceType
    {
        public const string Mm = "mm";
        public const string Order = "order";
    }
}
