/*
 * Describes one pick of a product: who picked it, when and how many, the source and destination
 * storage barcodes, an optional destination storage id, and whether the source storage is deleted.
 */
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.Models
{
    public class SaleProductPickedInfoModel
    {
        public Guid ProductId { get; set; }
        public string UserName { get; set; }
        public string SourceStorageBarcode { get; set; }
        public string DestinationStorageBarcode { get; set; }
        public Guid? DestinationStorageId { get; set; }
        public int PickedQuantity { get; set; }
        public DateTime PickedDate { get; set; }
        public string SourceContainerLocationBarcode { get; set; }
        public bool SourceStorageIsDeleted { get; set; }
    }
}
