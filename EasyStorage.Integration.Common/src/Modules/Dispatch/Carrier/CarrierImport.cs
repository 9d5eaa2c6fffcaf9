/*
 * Carrier read from an external system. The constructor rejects a null, empty or whitespace
 * reference or name with an ArgumentException whose message is the parameter name, then stores
 * both trimmed, so " X1 " becomes "X1".
 */
namespace EasyStorage.Integration.Common.Modules.Dispatch.Carrier
{
    public class CarrierImport : ICarrierImport
    {
        public string Reference { get; }
        public string Name { get; }

        public CarrierImport(string reference, string name)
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
