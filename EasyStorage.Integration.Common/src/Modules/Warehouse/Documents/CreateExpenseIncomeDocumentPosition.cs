/*
 * Mutable request line for a CreateExpenseIncome document position: product id, reference, code,
 * barcode and quantity, all set through property setters.
 */
using System;

namespace EasyStorage.Integration.Common.Modules.Warehouse.Documents
{
    public class CreateExpenseIncomeDocumentPosition
    {
        public Guid EsProductId { get; set; }

        public string ProductReference { get; set; }

        public int Quantity { get; set; }

        public string Code { get; set; }

        public string Barcode { get; set; }

        public CreateExpenseIncomeDocumentPosition() { }
    }
}
