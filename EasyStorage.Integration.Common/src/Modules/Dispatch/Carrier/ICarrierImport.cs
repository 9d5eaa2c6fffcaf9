/*
 * Read-only contracts for a carrier and a carrier service type, each exposing only a reference and
 * a name.
 */
namespace EasyStorage.Integration.Common.Modules.Dispatch.Carrier
{
    public interface ICarrierImport
    {
        string Reference { get; }
        string Name { get; }
    }

    public interface ICarrierServiceTypeImport
    {
        string Name { get; }
        string Reference { get; }
    }
}
