/*
 * Warehouse identified by a reference and a name; the constructor trims only the reference.
 */
namespace EasyStorage.Integration.Common.Modules.Warehouse.Warehouse
{
    public class WarehouseImport : IWarehouseImport
    {
        /// <summary>
        /// A single shared instance whose reference and name are both null; its get-only properties
        /// cannot change after creation.
        /// </summary>
        public static readonly WarehouseImport Empty = new(null, null);

        public string Name { get; }
        public string Reference { get; }

        public WarehouseImport(
            string reference,
            string name
        )
        {
            Name = name;
            Reference = reference?.Trim();
        }
    }
}
