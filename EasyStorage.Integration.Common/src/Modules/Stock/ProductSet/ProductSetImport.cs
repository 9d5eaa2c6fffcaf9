/*
 * Immutable product set: identifying text plus a list of component imports. The constructor
 * rejects a blank reference, name or code and trims all three. The component list is stored as the
 * caller passed it, and GetProductSetComponents hands back that same list in a completed task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace EasyStorage.Integration.Common.Modules.Stock.ProductSet
{
    public class ProductSetImport : IProductSetImport
    {
        [JsonProperty(nameof(_productSetComponents))]
        private readonly List<IProductSetComponentImport> _productSetComponents;

        public string Reference { get; }
        public string Name { get; }
        public string Code { get; }
        public string? Barcode { get; }

        public ProductSetImport(
            string reference,
            string name,
            string code,
            string? barcode,
            List<IProductSetComponentImport> productSetComponents
        )
        {
            if (string.IsNullOrWhiteSpace(reference))
            {
                throw new ArgumentException(nameof(reference));
            }

            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException(nameof(name));
            }

            if (string.IsNullOrWhiteSpace(code))
            {
                throw new ArgumentException(nameof(code));
            }

            Reference = reference.Trim();
            Name = name.Trim();
            Code = code.Trim();
            // A null or whitespace-only barcode becomes null; any other barcode is trimmed, so "
            // SET-1 " becomes "SET-1".
            Barcode = string.IsNullOrWhiteSpace(barcode?.Trim()) ? null : barcode.Trim();
            _productSetComponents = productSetComponents;
        }

        public Task<List<IProductSetComponentImport>?> GetProductSetComponents()
        {
            return Task.FromResult(_productSetComponents);
        }
    }
}
