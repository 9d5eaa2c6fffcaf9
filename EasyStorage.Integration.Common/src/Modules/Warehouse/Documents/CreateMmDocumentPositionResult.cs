/*
 * Outcome of one Mm document position: the quantity to move, the quantity moved, and a nullable
 * source warehouse reference and movement status.
 */
using EasyStorage.Integration.Common.Modules.Warehouse.Documents.Enums;
using Newtonsoft.Json;

namespace EasyStorage.Integration.Common.Modules.Warehouse.Documents
{
    public class CreateMmDocumentPositionResult
    {
        public string ProductReference { get; set; }

        public int ProductQuantityToMove { get; set; }

        public int ProductQuantityMoved { get; set; }

        public string? SourceWarehouseReference { get; set; }

        public MovementStatus? MovementStatus { get; set; }
    }
}
