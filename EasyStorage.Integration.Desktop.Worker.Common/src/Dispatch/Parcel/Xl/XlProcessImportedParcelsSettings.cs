/*
 * Values for processing imported XL parcels: a connection string, a document given by id and
 * reference type, and tracking numbers as a list beside a text value.
 */
using System.Collections.Generic;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Dispatch.Parcel.Xl;

public class XlProcessImportedParcelsSettings
{
    public string ConnectionString { get; set; }
    public int DocumentId { get; set; }
    public string DocumentReferenceType { get; set; }
    public string WmsParcelTrackingNumbersText { get; set; }
    public List<string> ParcelTrackingNumbers { get; set; }
}
