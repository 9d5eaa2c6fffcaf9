/*
 * Outcome of one expense or income document position: the quantity to adjust, the quantity
 * adjusted, and, when set, the warehouse reference and movement status.
 */
using EasyStorage.Integration.Common.Modules.Warehouse.Documents.Enums;
using Newtonsoft.Json;

namespace EasyStorage.Integration.Common.Modules.Warehouse.Documents
{
    public class CreateExpenseIncomeDocumentPositionResult
    {
        public string ProductReference { get; set; }

        public int ProductQuantityToAdjust { get; set; }

        public int ProductQuantityAdjusted { get; set; }

        public string? WarehouseReference { get; set; }

        public MovementStatus? MovementStatus { get; set; }

        public CreateExpenseIncomeDocumentPositionResult() { }
    }
}
