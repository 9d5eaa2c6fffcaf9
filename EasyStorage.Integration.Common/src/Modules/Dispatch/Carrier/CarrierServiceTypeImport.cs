/*
 * Carrier service type from an external system, validated like a carrier. The reference is checked
 * before the name, so when both are blank the exception names reference; accepted values are
 * stored trimmed.
 */
namespace EasyStorage.Integration.Common.Modules.Dispatch.Carrier
{
    public class CarrierServiceTypeImport : ICarrierServiceTypeImport
    {
        public string Reference { get; }
        public string Name { get; }

        public CarrierServiceTypeImport(string reference, string name)
        {
            if (string.IsNullOrWhiteSpace(reference))
            {
                throw new System.ArgumentException(nameof(reference));
            }

            if (string.IsNullOrWhiteSpace(name))
            {
                throw new System.ArgumentException(nameof(name));
            }

            Reference = reference.Trim();
            Name = name.Trim();
        }
    }
}
