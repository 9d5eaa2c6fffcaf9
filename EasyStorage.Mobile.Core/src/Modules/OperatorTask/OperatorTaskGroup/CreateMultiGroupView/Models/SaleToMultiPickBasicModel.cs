/*
 * Row model for one sale offered for multi-pick grouping. It holds the server's sale fields plus
 * the check state and row background colour that the sales list view model sets.
 */
using EasyStorage.Common.Modules.Sale.Sale;
using System.Drawing;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.CreateMultiGroupView.Models
{
    public class SaleToMultiPickBasicModel
    {
        public Guid Id { get; set; }
        public string Reference { get; set; }
        public string ReferenceNumber { get; set; }
        public string SaleNumber { get; set; }
        public SaleState SaleStateId { get; set; }
        public string InvoiceCustomerReference { get; set; }
        public double Weight { get; set; }
        public bool IsChecked { get; set; }
        /// <summary>
        /// Built on each read, e.g. SaleNumber S1, ReferenceNumber R9, InvoiceCustomerReference C2
        /// and Weight 12 give "S1 (R9 | C2 | 12 kg)".
        /// </summary>
        public string SaleInfo { get => $"{SaleNumber} ({ReferenceNumber} | {InvoiceCustomerReference} | {Weight} kg)"; }
        public Color SaleItemBackgroundColor { get; set; }
    }
}
