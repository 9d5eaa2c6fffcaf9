/*
 * Object-type codes that are compared with pwp_TypObiektu when custom fields are looked up.
 */
namespace EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums
{
    public enum NavireoOwnFiledObjectType
    {
        Unknown = int.MinValue,
        PZ = -3,
        MM = -27,
        WZ = -4,
        ZK = -8,
        RW = -6,
        PW = -5,
        ZD = -7,
    }
}
